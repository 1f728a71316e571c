/*
 * Defines the Address entity of the EFDemoModel conceptual model. Each scalar property routes
 * every write through EF's change notifications. The Person navigation stores nothing on this
 * object; it reads and writes the FK_PersonAddress relationship held by the entity's
 * RelationshipManager. CreateAddress fills every non-nullable property, and AddToAddress on the
 * context or a query result attaches instances so SaveChanges can persist them.
 */
namespace EFDemo
{
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    /// <summary>
    /// These attributes tie the class to the model type Address. IsReference=true on the data
    /// contract keeps object identity during serialization, so the Address to Person to Address
    /// cycle is written once instead of recursing.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EFDemoModel", Name="Address")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Address : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Address object.
        /// </summary>
        /// <param name="addressId">Initial value of the AddressId property.</param>
        /// <param name="street">Initial value of the Street property.</param>
        /// <param name="city">Initial value of the City property.</param>
        /// <param name="state">Initial value of the State property.</param>
        /// <param name="zip">Initial value of the Zip property.</param>
        public static Address CreateAddress(global::System.Int32 addressId, global::System.String street, global::System.String city, global::System.String state, global::System.String zip)
        {
            // Assigning through the properties rather than the fields puts each value through the
            // same null check and change notification as later edits. A null street, city, state
            // or zip throws here: CreateAddress(1, null, "X", "Y", "Z") fails on Street.
            Address address = new Address();
            address.AddressId = addressId;
            address.Street = street;
            address.City = city;
            address.State = state;
            address.Zip = zip;
            return address;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// EntityKeyProperty=true makes AddressId the entity key, the value the state manager uses
        /// to identify this instance.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 AddressId
        {
            get
            {
                return _AddressId;
            }
            set
            {
                // The Changing call must run before the field write and the Changed call after it.
                // That order lets the change tracker see the old value first and then the new one.
                this.ReportPropertyChanging("AddressId");
                _AddressId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AddressId");
            }
        }
        private global::System.Int32 _AddressId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Street
        {
            get
            {
                return _Street;
            }
            set
            {
                this.ReportPropertyChanging("Street");
                // The false argument marks the value non-nullable, so a null Street is rejected
                // with an exception instead of being stored. City, State and Zip follow the same
                // rule.
                _Street = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Street");
            }
        }
        private global::System.String _Street;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String City
        {
            get
            {
                return _City;
            }
            set
            {
                this.ReportPropertyChanging("City");
                _City = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("City");
            }
        }
        private global::System.String _City;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String State
        {
            get
            {
                return _State;
            }
            set
            {
                this.ReportPropertyChanging("State");
                _State = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("State");
            }
        }
        private global::System.String _State;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Zip
        {
            get
            {
                return _Zip;
            }
            set
            {
                this.ReportPropertyChanging("Zip");
                _Zip = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Zip");
            }
        }
        private global::System.String _Zip;

        #endregion


        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EFDemoModel", "FK_PersonAddress", "Person")]
        public Person Person
        {
            get
            {
                // The reference lives in the RelationshipManager under FK_PersonAddress, role
                // Person. Value is null until the related Person is loaded or assigned. Setting it
                // also updates that Person's Address collection through relationship fix-up.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("EFDemoModel.FK_PersonAddress", "Person").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("EFDemoModel.FK_PersonAddress", "Person").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Person> PersonReference
        {
            get
            {
                // Returns the same EntityReference that the Person property reads through, so
                // callers can load or inspect it directly.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("EFDemoModel.FK_PersonAddress", "Person");
            }
            set
            {
                // A null value is ignored, so the existing reference is kept. Any other reference
                // is handed to InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Person>("EFDemoModel.FK_PersonAddress", "Person", value);
                }
            }
        }

        #endregion

    }
}
