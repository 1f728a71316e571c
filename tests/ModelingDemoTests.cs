/*
 * Tests the ModelingDemo model and its built program. Person and Address keep each other's links
 * in step without any database. The database tests empty Person first, then store the same two
 * people and three addresses as the EFDemo tests, here through object initializers and AddObject.
 */
using System;
using System.Linq;
using ModelingDemo;
using Xunit;

public class ModelingDemoTests
{
    public ModelingDemoTests()
    {
        using (var container = new ContactModelContainer())
        {
            container.ExecuteStoreCommand("DELETE FROM \"Person\"");
        }
    }

    private static void Store()
    {
        using (var container = new ContactModelContainer())
        {
            var ann = new Person { PersonId = 1, FirstName = "Ann", LastName = "Lee", DateOfBirth = new DateTime(1980, 1, 2) };
            ann.Addresses.Add(new Address { AddressId = 1, Street = "1 Oak St", City = "Springfield", State = "IL", Zip = "62701" });
            ann.Addresses.Add(new Address { AddressId = 2, Street = "2 Elm St", City = "Springfield", State = "IL", Zip = "62702" });
            container.Person.AddObject(ann);
            var bob = new Person { PersonId = 2, FirstName = "Bob", LastName = "Ray", DateOfBirth = new DateTime(1970, 3, 4) };
            // Bob is never added to a set directly; he reaches the container as this address's
            // Person.
            container.Address.AddObject(new Address { AddressId = 3, Street = "3 Pine St", City = "Salem", State = "OR", Zip = "97301", Person = bob });
            container.SaveChanges();
        }
    }

    [Fact]
    public void ProgramListsEachPersonWithTheirStreets()
    {
        Store();
        Assert.Equal(Programs.Listing, Programs.Run("002_ModelingDemo/bin/Debug/net48/ModelingDemo.exe"));
    }

    [Fact]
    public void LinkingFromEitherSideKeepsTheOtherInStep()
    {
        var ann = new Person();
        var bob = new Person();
        var oak = new Address();
        ann.Addresses.Add(oak);
        Assert.Same(ann, oak.Person);
        // Setting the address's Person moves it out of Ann's collection and into Bob's.
        oak.Person = bob;
        Assert.Empty(ann.Addresses);
        Assert.Same(oak, bob.Addresses.Single());
        bob.Addresses.Remove(oak);
        Assert.Null(oak.Person);
        Assert.Empty(bob.Addresses);
    }

    [Fact]
    public void NavigationPropertiesLoadLazily()
    {
        Store();
        using (var container = new ContactModelContainer())
        {
            var ann = container.Person.ToList().Single(p => p.PersonId == 1);
            // Addresses is read while the container is still open, so the lazy load can still
            // query the database.
            Assert.Equal(new[] { "1 Oak St", "2 Elm St" }, ann.Addresses.Select(a => a.Street).OrderBy(s => s));
        }
        using (var container = new ContactModelContainer())
        {
            Assert.Equal("Bob", container.Address.ToList().Single(a => a.AddressId == 3).Person.FirstName);
        }
    }

    [Fact]
    public void FixupCollectionIgnoresNullCollapsesDuplicatesAndAlwaysClearsTheBackReference()
    {
        var ann = new Person();
        var oak = new Address();
        // A null add is ignored, and adding the same address twice keeps only one entry.
        ann.Addresses.Add(null);
        Assert.Empty(ann.Addresses);
        ann.Addresses.Add(oak);
        ann.Addresses.Add(oak);
        Assert.Single(ann.Addresses);
        ann.Addresses.Clear();
        Assert.Null(oak.Person);
        // Remove returns false for an address that is no longer held, and the back reference stays
        // null.
        Assert.False(ann.Addresses.Remove(oak));
        Assert.Null(oak.Person);
    }
}
