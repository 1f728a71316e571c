/*
 * Links each Address to its Person in both directions. Setting Address.Person moves the address
 * out of the old person's Addresses and into the new one's, and editing Addresses directly sets or
 * clears the address's Person through the delegates given to FixupCollection.
 */
namespace ModelingDemo
{
    using System;
    using System.Collections.Generic;

    public partial class Person
    {
        private FixupCollection<Person, Address> _addresses;

        public virtual ICollection<Address> Addresses
        {
            get
            {
                // Created on first access; the lambdas test whether an address points at this
                // person, point it here, and clear it.
                if(_addresses == null)
                {
                    _addresses = new FixupCollection<Person, Address>(this, 
                        (t,i) => Equals(i.Person, t), 
                        (t,i) => i.Person = t, 
                        (t, i) => i.Person = null);
                }

                return _addresses;
            }
        }
    }

    public partial class Address
    {
        private Person _person;

        public virtual Person Person
        {
            get
            {
                return _person;
            }

            set
            {
                // Assigning the current person again is a no-op, which also stops the reentrant
                // calls from the collection.
                if(!ReferenceEquals(_person, value))
                {
                    var previousValue = _person;
                    // The field is set before either collection is touched, so when the old
                    // person's Remove checks back, the address no longer points at it and the
                    // setter is not re-entered.
                    _person = value;

                    if(previousValue != null)
                    {
                        if(previousValue.Addresses != null)
                        {
                            previousValue.Addresses.Remove(this);
                        }
                    }

                    if(value != null)
                    {
                        if(!value.Addresses.Contains(this))
                        {
                            value.Addresses.Add(this);
                        }
                    }
                }
            }
        }
    }
}
