/*
 * Holds the scalar values of one person; the Addresses collection linking it to its addresses is
 * declared in the other part of this partial class.
 */
namespace ModelingDemo
{
    using System;
    
    public partial class Person
    {
        public int PersonId
        {
            get;
            set;
        }
        public string FirstName
        {
            get;
            set;
        }
        public string LastName
        {
            get;
            set;
        }
        public System.DateTime DateOfBirth
        {
            get;
            set;
        }
    }
}
