CREATE TABLE IF NOT EXISTS "Person" (
    "PersonId" int4 PRIMARY KEY,
    "FirstName" varchar(50) NOT NULL,
    "LastName" varchar(50) NOT NULL,
    "DateOfBirth" timestamp NOT NULL
);
CREATE TABLE IF NOT EXISTS "Address" (
    "AddressId" int4 PRIMARY KEY,
    "Street" varchar(100) NOT NULL,
    "City" varchar(50) NOT NULL,
    "State" varchar(50) NOT NULL,
    "Zip" varchar(10) NOT NULL,
    "PersonId" int4 NOT NULL REFERENCES "Person" ON DELETE CASCADE
);
