using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;

namespace EFDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            using (var context = new EFDemoEntities())
            {
                // Include("Address") loads each person's addresses in the same query, so the inner
                // loop reads them without a separate lazy load per person.
                var people =
                  context.Person.Include("Address");

                foreach (var person in people)
                {
                    Console.WriteLine(person.FirstName + " " + person.LastName);

                    foreach (var address in person.Address)
                    {
                        Console.WriteLine("\t" + address.Street);
                    }

                    // DeleteObject only marks the person as Deleted in the state manager; the row
                    // stays in the database until SaveChanges. Relationship fix-up empties
                    // person.Address at once, so the addresses are read above, before this call.
                    context.DeleteObject(person);
                }

                // All marked deletions are sent in one call; it throws if the database refuses
                // them.
                context.SaveChanges();
            }

            Console.ReadLine();
        }
    }
}
