/*
 * Provides an Entity Framework ObjectContext with typed query roots for Person and Address. Each
 * of the three constructors passes the same container name and turns on lazy loading, so
 * navigation properties not loaded by the query are fetched from the database on first access.
 * Each object set is created once per context and then reused.
 */
namespace ModelingDemo
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public class ContactModelContainer : ObjectContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up the full connection string under that
        /// name in the application configuration file.
        /// </summary>
        public const string ConnectionString = "name=ContactModelContainer";
        public const string ContainerName = "ContactModelContainer";
    
        public ContactModelContainer()
            : base(ConnectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public ContactModelContainer(string connectionString)
            : base(connectionString, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public ContactModelContainer(EntityConnection connection)
            : base(connection, ContainerName)
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        private ObjectSet<Person> _person;
        private ObjectSet<Address> _address;
    
        public virtual ObjectSet<Person> Person
        {
            get {
                // The set is created on first access and cached in the field, so later reads on
                // this context return the same instance.
                return _person  ?? (_person = CreateObjectSet<Person>("Person"));
            }
        }
    
        public virtual ObjectSet<Address> Address
        {
            get {
                return _address  ?? (_address = CreateObjectSet<Address>("Address"));
            }
        }
}
}
