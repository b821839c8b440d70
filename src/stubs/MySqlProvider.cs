// Stand-in for an Entity Framework 6 provider for MariaDB (none is served here): registers the served
// MySqlConnector driver and turns the command trees of this site's queries into MariaDB SQL.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using MySqlConnector;

namespace Library.Stubs
{
    /// <summary>
    /// EF6 code-based configuration that ties the provider name MySqlConnector to the
    /// MySqlConnector client factory and to the command builder below, so models naming that
    /// provider use both.
    /// </summary>
    public class MySqlConfiguration : DbConfiguration
    {
        public MySqlConfiguration()
        {
            SetProviderFactory("MySqlConnector", MySqlConnectorFactory.Instance);
            SetProviderServices("MySqlConnector", new MySqlServices());
        }
    }

    public class MySqlServices : DbProviderServices
    {
        /// <summary>
        /// Returns one fixed token without touching the connection, and the manifest getter below
        /// ignores the token, so every connection gets the same type list.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "MariaDB";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new MySqlManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new MySqlCommand();
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            foreach (var p in commandTree.Parameters)
                command.Parameters.Add(new MySqlParameter(p.Key, null));
            return CreateCommandDefinition(command);
        }
    }

    public class MySqlManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Declares six store types, one per primitive kind, with the length, precision and scale
        /// ranges the mapping may use.
        /// </summary>
        const string Xml = "<ProviderManifest Namespace='MySql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
            + "<Type Name='int' PrimitiveTypeKind='Int32'/><Type Name='tinyint' PrimitiveTypeKind='Byte'/><Type Name='bool' PrimitiveTypeKind='Boolean'/>"
            + "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='65535' DefaultValue='65535' Constant='false'/>"
            + "<Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/></FacetDescriptions></Type>"
            + "<Type Name='decimal' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision Minimum='1' Maximum='65' DefaultValue='18' Constant='false'/>"
            + "<Scale Minimum='0' Maximum='30' DefaultValue='2' Constant='false'/></FacetDescriptions></Type>"
            + "<Type Name='datetime' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision Minimum='0' Maximum='6' DefaultValue='0' Constant='false'/></FacetDescriptions></Type>"
            + "</Types></ProviderManifest>";

        public MySqlManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        /// <summary>
        /// Casts to PrimitiveType, so a non-primitive type throws InvalidCastException.
        /// </summary>
        static PrimitiveTypeKind Kind(TypeUsage type) => ((PrimitiveType)type.EdmType).PrimitiveTypeKind;

        /// <summary>
        /// Maps a store type to the plain EDM type of the same kind, dropping facets such as length
        /// or precision.
        /// </summary>
        public override TypeUsage GetEdmType(TypeUsage storeType) =>
            TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(Kind(storeType)));

        /// <summary>
        /// Picks the store type of the matching kind; each kind is declared once, so a String
        /// property becomes varchar, and a kind missing from the list, such as Int64 or Double,
        /// makes First throw.
        /// </summary>
        public override TypeUsage GetStoreType(TypeUsage edmType) =>
            TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == Kind(edmType)));

        /// <summary>
        /// Every request for further provider information fails with NotSupportedException naming
        /// the requested kind.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) => throw new NotSupportedException(informationType);
    }

    // One SELECT being built: Filter, Sort, Limit and Project over it merge into it while SQL's order of clauses allows.
    class Select
    {
        /// <summary>
        /// Alias qualifies the columns that later clauses write against this SELECT; null Columns
        /// means SELECT *, and an empty Group comes from a grouping with no keys.
        /// </summary>
        public string Alias, From, Columns, Where, Order, Limit, Group;

        /// <summary>
        /// Clauses go in SQL order, e.g. alias t0 over tbluser with a Where gives SELECT * FROM
        /// `tbluser` AS `t0` WHERE (...); an empty Group is left out.
        /// </summary>
        public override string ToString() => "SELECT " + (Columns ?? "*") + " FROM " + From + (Where == null ? "" : " WHERE " + Where)
            + (string.IsNullOrEmpty(Group) ? "" : " GROUP BY " + Group) + (Order == null ? "" : " ORDER BY " + Order) + (Limit == null ? "" : " LIMIT " + Limit);
    }

    class SqlGenerator
    {
        /// <summary>
        /// Binary kinds written as infix SQL inside parentheses; any other binary kind falls
        /// through to the throw in Scalar.
        /// </summary>
        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string> {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " }, { DbExpressionKind.GreaterThan, " > " },
            { DbExpressionKind.GreaterThanOrEquals, " >= " }, { DbExpressionKind.LessThan, " < " }, { DbExpressionKind.LessThanOrEquals, " <= " },
            { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " } };
        readonly MySqlCommand command;
        /// <summary>
        /// Maps an EF variable name to the SQL alias its properties are qualified with; a null
        /// alias means bare column names.
        /// </summary>
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        /// <summary>
        /// One counter serves both fresh table aliases tN and literal parameters cN, so every name
        /// is unique within a command, e.g. t0 for a scan, then c1 for its first literal.
        /// </summary>
        int count;

        public SqlGenerator(MySqlCommand command) { this.command = command; }

        static string Name(string name) => "`" + name + "`";

        /// <summary>
        /// Prefers the set's store table name and falls back to the entity set name.
        /// </summary>
        static string Table(EntitySetBase set) => Name(set.Table ?? set.Name);

        public string Generate(DbCommandTree tree)
        {
            // Query trees become one SELECT built by Relation; function trees become a CALL with
            // @-named arguments in the tree's parameter order.
            if (tree is DbQueryCommandTree query) return Relation(query.Query).ToString();
            if (tree is DbFunctionCommandTree function)
                return "CALL " + Name(function.EdmFunction.StoreFunctionNameAttribute ?? function.EdmFunction.Name)
                    + "(" + string.Join(", ", function.Parameters.Select(p => "@" + p.Key)) + ")";
            var target = ((DbModificationCommandTree)tree).Target;
            aliases[target.VariableName] = null; // DML columns carry no table alias
            // The target must be a scan of one entity set; any other shape throws
            // InvalidCastException.
            var set = ((DbScanExpression)target.Expression).Target;
            if (tree is DbInsertCommandTree insert)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                string sql = "INSERT INTO " + Table(set) + " (" + string.Join(", ", clauses.Select(c => Scalar(c.Property)))
                    + ") VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")";
                // When EF needs store-generated values back, a second statement reads the
                // Returning columns from the row whose first key column equals LAST_INSERT_ID(),
                // e.g. SELECT `id` AS `id` FROM `tbluser` WHERE `id` = LAST_INSERT_ID().
                return insert.Returning == null ? sql : sql + "; SELECT " + Columns(insert.Returning) + " FROM " + Table(set)
                    + " WHERE " + Name(set.ElementType.KeyMembers[0].Name) + " = LAST_INSERT_ID()";
            }
            if (tree is DbUpdateCommandTree update)
                return "UPDATE " + Table(set) + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>()
                    .Select(c => Scalar(c.Property) + " = " + Scalar(c.Value))) + " WHERE " + Scalar(update.Predicate);
            // Any modification tree that is neither an insert nor an update is taken as a delete,
            // with its predicate as the WHERE.
            return "DELETE FROM " + Table(set) + " WHERE " + Scalar(((DbDeleteCommandTree)tree).Predicate);
        }

        // The SELECT of an input: a table, the input's own SELECT when the next clause fits it, or that SELECT as a derived table.
        Select Input(DbExpression input, string variable, Func<Select, bool> fits)
        {
            Select select;
            // A table scan starts a fresh SELECT aliased by the binding variable.
            if (input is DbScanExpression scan)
                select = new Select { Alias = variable, From = Table(scan.Target) + " AS " + Name(variable) };
            else
            {
                select = Relation(input);
                // fits says whether the new clause can merge into the input's SELECT; if it
                // cannot, that SELECT becomes a derived table under the variable name.
                if (!fits(select)) select = new Select { Alias = variable, From = "(" + select + ") AS " + Name(variable) };
            }
            // Merged inputs keep the inner alias: for Project over Filter over a scan bound as
            // Extent1, variable Filter1 maps to Extent1, so Filter1.name prints as
            // `Extent1`.`name`.
            aliases[variable] = select.Alias;
            return select;
        }

        Select Relation(DbExpression e)
        {
            // A WHERE merges only while no projection, grouping or limit is in place, because SQL
            // applies WHERE before all three.
            Func<Select, bool> plain = s => s.Columns == null && s.Group == null && s.Limit == null;
            switch (e)
            {
                case DbScanExpression scan:
                    // A scan reached directly has no binding variable, so it gets a generated
                    // alias tN.
                    return Input(scan, "t" + count++, null);
                case DbFilterExpression filter:
                {
                    var select = Input(filter.Input.Expression, filter.Input.VariableName, plain);
                    string predicate = Scalar(filter.Predicate);
                    // A second filter merged into the same SELECT is ANDed with the first, e.g.
                    // (a) AND b.
                    select.Where = select.Where == null ? predicate : "(" + select.Where + ") AND " + predicate;
                    return select;
                }
                case DbProjectExpression project:
                {
                    // A projection may merge over a WHERE, ORDER BY or LIMIT, but not over
                    // existing columns or a grouping, which it would overwrite.
                    var select = Input(project.Input.Expression, project.Input.VariableName, s => s.Columns == null && s.Group == null);
                    select.Columns = Columns(project.Projection);
                    return select;
                }
                case DbSortExpression sort:
                {
                    var select = Input(sort.Input.Expression, sort.Input.VariableName, s => plain(s) && s.Order == null);
                    select.Order = string.Join(", ", sort.SortOrder.Select(k => Scalar(k.Expression) + (k.Ascending ? "" : " DESC")));
                    return select;
                }
                case DbLimitExpression limit:
                {
                    // A limit has no binding variable, so it gets a fresh alias in case it must
                    // wrap; it merges unless a LIMIT is already set, so a Take after an OrderBy
                    // gives ORDER BY ... LIMIT @cN.
                    var select = Input(limit.Argument, "t" + count++, s => s.Limit == null);
                    select.Limit = Scalar(limit.Limit);
                    return select;
                }
                case DbGroupByExpression group:
                {
                    // Grouping needs an input with no projection, limit or ordering; otherwise it
                    // groups a derived table.
                    var select = Input(group.Input.Expression, group.Input.VariableName, s => plain(s) && s.Order == null);
                    // Aggregate arguments refer to the group variable, which must print with the
                    // same input alias.
                    aliases[group.Input.GroupVariableName] = select.Alias;
                    // Result columns are named in row order, keys first and then aggregates,
                    // matching the list built next.
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var keys = group.Keys.Select(Scalar).ToList();
                    // Each aggregate prints its EF function name over its first argument, with
                    // BigCount as COUNT, e.g. a Sum over money gives Sum(`t0`.`money`).
                    var columns = keys.Concat(group.Aggregates.Cast<DbFunctionAggregate>().Select(a => (a.Function.Name == "BigCount" ? "COUNT" : a.Function.Name)
                        + "(" + (a.Distinct ? "DISTINCT " : "") + Scalar(a.Arguments[0]) + ")"));
                    select.Columns = string.Join(", ", columns.Select((c, i) => c + " AS " + Name(names[i].Name)));
                    // With no keys this is empty and ToString omits it, so a total over a whole
                    // table gives a one-row SELECT with no GROUP BY.
                    select.Group = string.Join(", ", keys);
                    return select;
                }
            }
            // Expression kinds not handled above, such as Skip or joins, throw
            // NotSupportedException naming the kind.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string Columns(DbExpression projection)
        {
            // A projection that is not a row prints as one expression with no alias.
            if (!(projection is DbNewInstanceExpression row)) return Scalar(projection);
            var names = ((RowType)row.ResultType.EdmType).Properties;
            // Row fields pair with row-type properties by position, e.g. `t0`.`name` AS `name`.
            return string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Name(names[i].Name)));
        }

        string Scalar(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression property:
                    // The property must hang off a variable reference registered by Input or
                    // Generate; an unregistered variable throws KeyNotFoundException.
                    string alias = aliases[((DbVariableReferenceExpression)property.Instance).VariableName];
                    return (alias == null ? "" : Name(alias) + ".") + Name(property.Property.Name);
                case DbConstantExpression constant:
                    string name = "c" + count++;
                    // Each literal becomes a new parameter carrying its value, so literals never
                    // appear in the SQL text.
                    command.Parameters.AddWithValue(name, constant.Value);
                    return "@" + name;
                case DbParameterReferenceExpression parameter:
                    // Matches the null placeholder that CreateDbCommandDefinition adds under the
                    // same name.
                    return "@" + parameter.ParameterName;
                case DbNullExpression _:
                    return "NULL";
                case DbCastExpression cast:
                    // Casts are dropped and the argument is written as is.
                    return Scalar(cast.Argument);
                case DbBinaryExpression binary when Operators.ContainsKey(e.ExpressionKind):
                    return "(" + Scalar(binary.Left) + Operators[e.ExpressionKind] + Scalar(binary.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbCaseExpression c:
                    // When[i] pairs with Then[i], and an ELSE branch is always written.
                    return "(CASE" + string.Concat(c.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(c.Then[i])))
                        + " ELSE " + Scalar(c.Else) + " END)";
                case DbFunctionExpression f when f.Function.Name == "Concat" || f.Function.Name == "IndexOf":
                    // Only the first two arguments are passed, in the same order, to CONCAT or
                    // LOCATE.
                    return (f.Function.Name == "Concat" ? "CONCAT(" : "LOCATE(") + Scalar(f.Arguments[0]) + ", " + Scalar(f.Arguments[1]) + ")";
            }
            // Any other scalar kind, including other functions, throws NotSupportedException
            // naming the kind.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }
    }
}
