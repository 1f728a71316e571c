// Stand-in: an Entity Framework 4 (System.Data.Entity) provider for PostgreSQL, handing connections
// and commands on to Npgsql. No served package gives EF4 such a provider; this one holds only what
// the two programs' queries, lazy loads, inserts, updates and deletes make EF call.
namespace EF4Npgsql
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Common.CommandTrees;
    using System.Data.Metadata.Edm;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using Npgsql;

    /// <summary>
    /// Registered under system.data/DbProviderFactories; EF asks it for its DbProviderServices.
    /// </summary>
    public sealed class NpgsqlEF4Factory : DbProviderFactory, IServiceProvider
    {
        // DbProviderFactories reads this field by name.
        public static readonly NpgsqlEF4Factory Instance = new NpgsqlEF4Factory();

        static NpgsqlEF4Factory()
        {
            // Mono's System.Data.Entity lacks its embedded XSD files; EntityFramework 6 carries the
            // same schemas under the same names. EF resolves this factory before it reads metadata.
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
                args.Name.StartsWith("System.Data.Resources.")
                    ? Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                    : null;
        }

        public override DbConnection CreateConnection()
        {
            return new NpgsqlConnection();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? NpgsqlEF4Services.Instance : null;
        }
    }

    public sealed class NpgsqlEF4Services : DbProviderServices
    {
        internal static readonly NpgsqlEF4Services Instance = new NpgsqlEF4Services();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlEF4Manifest();
        }
    }

    /// <summary>
    /// The store types the models use. EF4 refuses the manifest unless DateTime declares Precision and
    /// each string type declares MaxLength, Unicode and FixedLength.
    /// </summary>
    internal sealed class NpgsqlEF4Manifest : DbXmlEnabledProviderManifest
    {
        private const string Xml =
            "<ProviderManifest Namespace='PostgreSQL' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
            "<Type Name='int4' PrimitiveTypeKind='Int32'/>" +
            "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions>" +
            "<MaxLength Minimum='1' Maximum='10485760' DefaultValue='255' Constant='false'/>" +
            "<Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/></FacetDescriptions></Type>" +
            "<Type Name='timestamp' PrimitiveTypeKind='DateTime'><FacetDescriptions>" +
            "<Precision DefaultValue='6' Constant='true'/></FacetDescriptions></Type>" +
            "</Types><Functions/></ProviderManifest>";

        public NpgsqlEF4Manifest()
            : base(XmlReader.Create(new StringReader(Xml)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(((PrimitiveType)storeType.EdmType).GetEdmPrimitiveType());
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // The manifest holds one store type for each kind the models use.
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().Single(t => t.PrimitiveTypeKind == kind));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            return null;
        }
    }

    /// <summary>
    /// Writes PostgreSQL for the command-tree kinds the programs produce; any other kind throws.
    /// Each relational input becomes a subquery named after its binding variable.
    /// </summary>
    internal sealed class SqlGenerator
    {
        private readonly DbCommand _command;

        // A binding over a sort is read under the name of the sort's own input.
        private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>();

        public SqlGenerator(DbCommand command)
        {
            _command = command;
        }

        public string Generate(DbCommandTree tree)
        {
            // EF fills these by name when it runs the command.
            foreach (var parameter in tree.Parameters)
            {
                var storeParameter = _command.CreateParameter();
                storeParameter.ParameterName = parameter.Key;
                _command.Parameters.Add(storeParameter);
            }

            var query = tree as DbQueryCommandTree;
            if (query != null)
            {
                return Relational(query.Query);
            }
            var insert = tree as DbInsertCommandTree;
            if (insert != null)
            {
                return "INSERT INTO " + Table(insert.Target.Expression) + " (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) +
                    ") VALUES (" + string.Join(", ", insert.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value))) + ")";
            }
            var update = tree as DbUpdateCommandTree;
            if (update != null)
            {
                return "UPDATE " + Table(update.Target.Expression) + " AS " + Quote(update.Target.VariableName) + " SET " +
                    string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value))) +
                    " WHERE " + Scalar(update.Predicate);
            }
            var delete = tree as DbDeleteCommandTree;
            if (delete != null)
            {
                return "DELETE FROM " + Table(delete.Target.Expression) + " AS " + Quote(delete.Target.VariableName) + " WHERE " + Scalar(delete.Predicate);
            }
            throw new NotSupportedException(tree.GetType().Name);
        }

        private string Relational(DbExpression expression)
        {
            var project = expression as DbProjectExpression;
            if (project != null)
            {
                // A project over a sort keeps the ORDER BY at its own level, where the rows leave.
                var input = project.Input;
                var order = "";
                var sort = input.Expression as DbSortExpression;
                if (sort != null)
                {
                    _aliases[input.VariableName] = sort.Input.VariableName;
                    input = sort.Input;
                    order = " ORDER BY " + string.Join(", ", sort.SortOrder.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
                }
                var projection = (DbNewInstanceExpression)project.Projection;
                var columns = ((RowType)projection.ResultType.EdmType).Properties;
                return "SELECT " + string.Join(", ", projection.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(columns[i].Name))) +
                    " FROM " + Source(input) + order;
            }
            var filter = expression as DbFilterExpression;
            if (filter != null)
            {
                return "SELECT * FROM " + Source(filter.Input) + " WHERE " + Scalar(filter.Predicate);
            }
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        private string Source(DbExpressionBinding binding)
        {
            if (binding.Expression is DbScanExpression)
            {
                return Table(binding.Expression) + " AS " + Quote(binding.VariableName);
            }
            // The join's columns are read through its own bindings' names (see Scalar).
            var join = binding.Expression as DbJoinExpression;
            if (join != null && join.ExpressionKind == DbExpressionKind.LeftOuterJoin)
            {
                return Source(join.Left) + " LEFT OUTER JOIN " + Source(join.Right) + " ON " + Scalar(join.JoinCondition);
            }
            return "(" + Relational(binding.Expression) + ") AS " + Quote(binding.VariableName);
        }

        private string Scalar(DbExpression expression)
        {
            switch (expression.ExpressionKind)
            {
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)expression;
                    var variable = property.Instance as DbVariableReferenceExpression;
                    string alias;
                    // Over a join, the instance is the property of the join row that names one side.
                    var qualifier = variable == null ? ((DbPropertyExpression)property.Instance).Property.Name
                        : _aliases.TryGetValue(variable.VariableName, out alias) ? alias : variable.VariableName;
                    return Quote(qualifier) + "." + Quote(property.Property.Name);
                case DbExpressionKind.Constant:
                    // Values travel as parameters, never inside the SQL text.
                    var parameter = _command.CreateParameter();
                    parameter.ParameterName = "p" + _command.Parameters.Count;
                    parameter.Value = ((DbConstantExpression)expression).Value;
                    _command.Parameters.Add(parameter);
                    return "@" + parameter.ParameterName;
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)expression).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)expression).Argument) + " IS NULL)";
                case DbExpressionKind.Equals:
                    var comparison = (DbComparisonExpression)expression;
                    return "(" + Scalar(comparison.Left) + " = " + Scalar(comparison.Right) + ")";
                case DbExpressionKind.And:
                    var and = (DbAndExpression)expression;
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbExpressionKind.Case:
                    var @case = (DbCaseExpression)expression;
                    return "CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(@case.Then[i]))) +
                        " ELSE " + Scalar(@case.Else) + " END";
            }
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        private static string Table(DbExpression scan)
        {
            return Quote(((DbScanExpression)scan).Target.Name);
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
