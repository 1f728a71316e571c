// The model's assembly attributes: EF4 maps EntityObject classes only in an assembly marked with
// EdmSchema, and the relationship it finds here is the one the navigation properties name.
[assembly: System.Data.Objects.DataClasses.EdmSchema]
[assembly: System.Data.Objects.DataClasses.EdmRelationship("EFDemoModel", "FK_PersonAddress", "Person", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(EFDemo.Person), "Address", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(EFDemo.Address))]

namespace EFDemo
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    
    /// <summary>
    /// Both the container name and the entity set names passed to CreateQuery and AddObject must
    /// match the conceptual model, or queries and inserts fail at run time.
    /// </summary>
    public class EFDemoEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new EFDemoEntities object using the connection string found in the 'EFDemoEntities' section of the application configuration file.
        /// </summary>
        public EFDemoEntities()
            : base("name=EFDemoEntities", "EFDemoEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new EFDemoEntities object.
        /// </summary>
        public EFDemoEntities(string connectionString)
            : base(connectionString, "EFDemoEntities")
        {
        }
    
        /// <summary>
        /// Initialize a new EFDemoEntities object.
        /// </summary>
        public EFDemoEntities(EntityConnection connection)
            : base(connection, "EFDemoEntities")
        {
        }

        #endregion

        #region ObjectSet Properties
    
        public ObjectQuery<Address> Address
        {
            get
            {
                // The query object is built once on first access and reused, so every later read
                // of this property returns the same ObjectQuery instance.
                if ((_Address == null))
                {
                    _Address = CreateQuery<Address>("[Address]");
                }
                return _Address;
            }
        }
        private ObjectQuery<Address> _Address;
    
        public ObjectQuery<Person> Person
        {
            get
            {
                if ((_Person == null))
                {
                    // "[Person]" is an Entity SQL reference to the entity set; renaming the set in
                    // the model requires changing this text.
                    _Person = CreateQuery<Person>("[Person]");
                }
                return _Person;
            }
        }
        private ObjectQuery<Person> _Person;

        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Adds a new object to the Address EntitySet.
        /// </summary>
        public void AddToAddress(Address address)
        {
            // The first argument is the entity set name; a wrong name throws rather than adding
            // the object.
            base.AddObject("Address", address);
        }
    
        /// <summary>
        /// Adds a new object to the Person EntitySet.
        /// </summary>
        public void AddToPerson(Person person)
        {
            base.AddObject("Person", person);
        }

        #endregion

    }
    
}
