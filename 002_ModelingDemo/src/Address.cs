/*
 * Holds the scalar values of one address; PersonId holds a person's key, while the Person
 * reference itself is declared in the other part of this partial class.
 */
namespace ModelingDemo
{
    public partial class Address
    {
        public int AddressId
        {
            get;
            set;
        }
        public string Street
        {
            get;
            set;
        }
        public string City
        {
            get;
            set;
        }
        public string State
        {
            get;
            set;
        }
        public string Zip
        {
            get;
            set;
        }
        public int PersonId
        {
            get;
            set;
        }
    }
}
