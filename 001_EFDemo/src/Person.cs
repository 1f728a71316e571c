/*
 * Defines the Person entity of EFDemoModel, the one side of the one-to-many FK_PersonAddress
 * relationship. Its scalar properties notify EF's change tracker on every write. Its Address
 * collection belongs to the RelationshipManager and is filled by Include, by explicit loading, or
 * by fix-up when an Address's Person is set. CreatePerson sets every non-nullable property in one
 * call.
 */
namespace EFDemo
{
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    /// <summary>
    /// IsReference=true preserves object identity, so a Person reached again through one of its
    /// addresses is serialized as a reference rather than copied.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EFDemoModel", Name="Person")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Person : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Person object.
        /// </summary>
        /// <param name="personId">Initial value of the PersonId property.</param>
        /// <param name="firstName">Initial value of the FirstName property.</param>
        /// <param name="lastName">Initial value of the LastName property.</param>
        /// <param name="dateOfBirth">Initial value of the DateOfBirth property.</param>
        public static Person CreatePerson(global::System.Int32 personId, global::System.String firstName, global::System.String lastName, global::System.DateTime dateOfBirth)
        {
            // Going through the setters applies the null checks: CreatePerson(1, "A", null,
            // DateTime.Now) throws on LastName. DateOfBirth, a value type, always receives a
            // value.
            Person person = new Person();
            person.PersonId = personId;
            person.FirstName = firstName;
            person.LastName = lastName;
            person.DateOfBirth = dateOfBirth;
            return person;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// PersonId is the entity key the state manager uses to identify this instance.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 PersonId
        {
            get
            {
                return _PersonId;
            }
            set
            {
                // Changing precedes the write and Changed follows it, so the tracker records the
                // old value before it is replaced.
                this.ReportPropertyChanging("PersonId");
                _PersonId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PersonId");
            }
        }
        private global::System.Int32 _PersonId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                this.ReportPropertyChanging("FirstName");
                // Passing false rejects a null FirstName with an exception; LastName uses the same
                // rule.
                _FirstName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
            }
        }
        private global::System.String _FirstName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                this.ReportPropertyChanging("LastName");
                _LastName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("LastName");
            }
        }
        private global::System.String _LastName;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateOfBirth
        {
            get
            {
                return _DateOfBirth;
            }
            set
            {
                // DateTime cannot be null, so this overload takes no nullability argument.
                this.ReportPropertyChanging("DateOfBirth");
                _DateOfBirth = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateOfBirth");
            }
        }
        private global::System.DateTime _DateOfBirth;

        #endregion


        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("EFDemoModel", "FK_PersonAddress", "Address")]
        public EntityCollection<Address> Address
        {
            get
            {
                // Each call returns the collection kept by the RelationshipManager. It stays empty
                // until Address entities are loaded or attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Address>("EFDemoModel.FK_PersonAddress", "Address");
            }
            set
            {
                // A null value is skipped, leaving the current collection in place. Any other
                // collection goes to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Address>("EFDemoModel.FK_PersonAddress", "Address", value);
                }
            }
        }

        #endregion

    }
}
