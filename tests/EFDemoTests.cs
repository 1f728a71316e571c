/*
 * Tests the EFDemo model and its built program against PostgreSQL. Each test empties the Person
 * table, stores two people and three addresses through Store, then checks the program's output,
 * deletion, loading, updating or a refused save through a fresh context.
 */
using System;
using System.Data;
using System.Linq;
using EFDemo;
using Xunit;

public class EFDemoTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this delete runs before each one and Store
    /// starts with no Person rows left over.
    /// </summary>
    public EFDemoTests()
    {
        using (var context = new EFDemoEntities())
        {
            context.ExecuteStoreCommand("DELETE FROM \"Person\"");
        }
    }

    // Links from both sides and adds through both sets, as a caller of the model would.
    private static void Store()
    {
        using (var context = new EFDemoEntities())
        {
            var ann = Person.CreatePerson(1, "Ann", "Lee", new DateTime(1980, 1, 2));
            ann.Address.Add(Address.CreateAddress(1, "1 Oak St", "Springfield", "IL", "62701"));
            ann.Address.Add(Address.CreateAddress(2, "2 Elm St", "Springfield", "IL", "62702"));
            context.AddToPerson(ann);
            var pine = Address.CreateAddress(3, "3 Pine St", "Salem", "OR", "97301");
            // Bob is never added to a set directly; he reaches the context as pine's Person.
            pine.Person = Person.CreatePerson(2, "Bob", "Ray", new DateTime(1970, 3, 4));
            context.AddToAddress(pine);
            context.SaveChanges();
        }
    }

    [Fact]
    public void ProgramListsEachPersonWithTheirStreets()
    {
        Store();
        // Run sorts the two street lines after a first name, so Listing matches whatever order the
        // program prints Ann's addresses in.
        Assert.Equal(Programs.Listing, Programs.Run("001_EFDemo/bin/Debug/net48/EFDemo.exe"));
    }

    [Fact]
    public void ProgramDeletesEveryPersonAndAddress()
    {
        Store();
        Programs.Run("001_EFDemo/bin/Debug/net48/EFDemo.exe");
        using (var context = new EFDemoEntities())
        {
            Assert.Empty(context.Person);
            Assert.Empty(context.Address);
        }
    }

    [Fact]
    public void AddedPeopleAndAddressesAreStored()
    {
        Store();
        using (var context = new EFDemoEntities())
        {
            // Include loads each person's addresses along with the people, and the streets are
            // sorted before comparing because their order is not fixed.
            var people = context.Person.Include("Address").ToList();
            Assert.Equal(new DateTime(1980, 1, 2), people.Single(p => p.PersonId == 1).DateOfBirth);
            Assert.Equal(new[] { "1 Oak St", "2 Elm St" }, people.Single(p => p.PersonId == 1).Address.Select(a => a.Street).OrderBy(s => s));
            Assert.Equal("3 Pine St", people.Single(p => p.PersonId == 2).Address.Single().Street);
        }
    }

    [Fact]
    public void ChangedPropertyIsSaved()
    {
        Store();
        using (var context = new EFDemoEntities())
        {
            // ToList loads every person and Single picks Bob in memory; SaveChanges then writes
            // the changed LastName as an update.
            context.Person.ToList().Single(p => p.PersonId == 2).LastName = "Roy";
            context.SaveChanges();
        }
        using (var context = new EFDemoEntities())
        {
            Assert.Equal("Roy", context.Person.ToList().Single(p => p.PersonId == 2).LastName);
        }
    }

    [Fact]
    public void NullIsRefusedAndARefusedSaveStoresNothing()
    {
        // The null street is refused as the address is built, before any context or save is
        // involved.
        Assert.Throws<ConstraintException>(() => Address.CreateAddress(4, null, "Salem", "OR", "97301"));
        Store();
        using (var context = new EFDemoEntities())
        {
            // Person 0 goes in first; person 2 is stored already, so the database refuses the save.
            context.AddToPerson(Person.CreatePerson(0, "Cy", "Day", new DateTime(1990, 5, 6)));
            context.AddToPerson(Person.CreatePerson(2, "Bob", "Again", new DateTime(1970, 3, 4)));
            Assert.Throws<UpdateException>(() => context.SaveChanges());
        }
        using (var context = new EFDemoEntities())
        {
            // Only keys 1 and 2 remain, so person 0, added before the refused one, was not stored
            // either.
            Assert.Equal(new[] { 1, 2 }, context.Person.ToList().Select(p => p.PersonId).OrderBy(id => id));
        }
    }
}
