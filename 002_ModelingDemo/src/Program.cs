/*
 * Prints each stored person's name followed by one tab-indented line per address street, then
 * waits for Enter before exiting.
 */
namespace ModelingDemo
{
    using System;

    class Program
    {
        static void Main(string[] args)
        {

            using (var ctx = new ContactModelContainer())
            {
                // Include loads each person's addresses in the same query, so the inner loop needs
                // no extra query per person; the query runs when enumerated, inside the using
                // block.
                var people = ctx.Person.Include("Addresses");

                foreach (Person person in people)
                {
                    Console.WriteLine(person.FirstName + " " + person.LastName);

                    foreach( Address address in person.Addresses)
                    {
                        Console.WriteLine("\t" + address.Street);
                    }

                }
            }

            Console.ReadLine();
        }
    }
}
