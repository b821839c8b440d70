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
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "MariaDB";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new MySqlManifest();
        }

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
        const string Xml = "<ProviderManifest Namespace='MySql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
            + "<Type Name='int' PrimitiveTypeKind='Int32'/><Type Name='tinyint' PrimitiveTypeKind='Byte'/><Type Name='bool' PrimitiveTypeKind='Boolean'/>"
            + "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='65535' DefaultValue='65535' Constant='false'/>"
            + "<Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/></FacetDescriptions></Type>"
            + "<Type Name='decimal' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision Minimum='1' Maximum='65' DefaultValue='18' Constant='false'/>"
            + "<Scale Minimum='0' Maximum='30' DefaultValue='2' Constant='false'/></FacetDescriptions></Type>"
            + "<Type Name='datetime' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision Minimum='0' Maximum='6' DefaultValue='0' Constant='false'/></FacetDescriptions></Type>"
            + "</Types></ProviderManifest>";

        public MySqlManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }

    // One SELECT under construction: Filter, Sort, Limit and Project over it merge into it while the order of SQL's clauses allows.
    class Select
    {
        public string Alias, From, Columns, Where, Order, Limit, Group;

        public override string ToString()
        {
            return "SELECT " + (Columns ?? "*") + " FROM " + From + (Where == null ? "" : " WHERE " + Where)
                + (string.IsNullOrEmpty(Group) ? "" : " GROUP BY " + Group) + (Order == null ? "" : " ORDER BY " + Order)
                + (Limit == null ? "" : " LIMIT " + Limit);
        }
    }

    class SqlGenerator
    {
        readonly MySqlCommand command;
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        int count;

        public SqlGenerator(MySqlCommand command)
        {
            this.command = command;
        }

        public string Generate(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null) return Relation(query.Query).ToString();
            var function = tree as DbFunctionCommandTree;
            if (function != null)
                return "CALL `" + (function.EdmFunction.StoreFunctionNameAttribute ?? function.EdmFunction.Name) + "`("
                    + string.Join(", ", function.Parameters.Select(p => "@" + p.Key)) + ")";
            var modification = (DbModificationCommandTree)tree;
            aliases[modification.Target.VariableName] = null;
            var set = ((DbScanExpression)modification.Target.Expression).Target;
            string table = Name(set.Table ?? set.Name);
            var insert = tree as DbInsertCommandTree;
            if (insert != null)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                string sql = "INSERT INTO " + table + " (" + string.Join(", ", clauses.Select(c => Scalar(c.Property)))
                    + ") VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")";
                if (insert.Returning == null) return sql;
                return sql + "; SELECT " + Columns(insert.Returning) + " FROM " + table + " WHERE "
                    + Name(set.ElementType.KeyMembers[0].Name) + " = LAST_INSERT_ID()";
            }
            var update = tree as DbUpdateCommandTree;
            if (update != null)
                return "UPDATE " + table + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>()
                    .Select(c => Scalar(c.Property) + " = " + Scalar(c.Value))) + " WHERE " + Scalar(update.Predicate);
            return "DELETE FROM " + table + " WHERE " + Scalar(((DbDeleteCommandTree)tree).Predicate);
        }

        static string Name(string name)
        {
            return "`" + name + "`";
        }

        Select Input(DbExpression input, string variable, Func<Select, bool> fits)
        {
            var scan = input as DbScanExpression;
            Select select;
            if (scan != null)
                select = new Select { Alias = variable, From = Name(scan.Target.Table ?? scan.Target.Name) + " AS " + Name(variable) };
            else
            {
                select = Relation(input);
                if (!fits(select)) select = new Select { Alias = variable, From = "(" + select + ") AS " + Name(variable) };
            }
            aliases[variable] = select.Alias;
            return select;
        }

        Select Relation(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return Input(e, "t" + count++, null);
                case DbExpressionKind.Filter:
                {
                    var filter = (DbFilterExpression)e;
                    var select = Input(filter.Input.Expression, filter.Input.VariableName, s => s.Columns == null && s.Group == null && s.Limit == null);
                    string predicate = Scalar(filter.Predicate);
                    select.Where = select.Where == null ? predicate : "(" + select.Where + ") AND " + predicate;
                    return select;
                }
                case DbExpressionKind.Project:
                {
                    var project = (DbProjectExpression)e;
                    var select = Input(project.Input.Expression, project.Input.VariableName, s => s.Columns == null && s.Group == null);
                    select.Columns = Columns(project.Projection);
                    return select;
                }
                case DbExpressionKind.Sort:
                {
                    var sort = (DbSortExpression)e;
                    var select = Input(sort.Input.Expression, sort.Input.VariableName, s => s.Columns == null && s.Group == null && s.Limit == null && s.Order == null);
                    select.Order = string.Join(", ", sort.SortOrder.Select(k => Scalar(k.Expression) + (k.Ascending ? "" : " DESC")));
                    return select;
                }
                case DbExpressionKind.Limit:
                {
                    var limit = (DbLimitExpression)e;
                    var select = Input(limit.Argument, "t" + count++, s => s.Limit == null);
                    select.Limit = Scalar(limit.Limit);
                    return select;
                }
                case DbExpressionKind.GroupBy:
                {
                    var group = (DbGroupByExpression)e;
                    var select = Input(group.Input.Expression, group.Input.VariableName, s => s.Columns == null && s.Group == null && s.Limit == null && s.Order == null);
                    aliases[group.Input.GroupVariableName] = select.Alias;
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var keys = group.Keys.Select(Scalar).ToList();
                    var columns = keys.Concat(group.Aggregates.Select(Aggregate));
                    select.Columns = string.Join(", ", columns.Select((c, i) => c + " AS " + Name(names[i].Name)));
                    select.Group = string.Join(", ", keys);
                    return select;
                }
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string Aggregate(DbAggregate aggregate)
        {
            var function = ((DbFunctionAggregate)aggregate).Function.Name.ToUpperInvariant();
            return (function == "BIGCOUNT" ? "COUNT" : function) + "(" + (((DbFunctionAggregate)aggregate).Distinct ? "DISTINCT " : "")
                + Scalar(aggregate.Arguments[0]) + ")";
        }

        string Columns(DbExpression projection)
        {
            var row = projection as DbNewInstanceExpression;
            if (row == null) return Scalar(projection);
            var names = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Name(names[i].Name)));
        }

        string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Property:
                {
                    var property = (DbPropertyExpression)e;
                    string alias = aliases[((DbVariableReferenceExpression)property.Instance).VariableName];
                    return (alias == null ? "" : Name(alias) + ".") + Name(property.Property.Name);
                }
                case DbExpressionKind.Constant:
                {
                    string name = "c" + count++;
                    command.Parameters.AddWithValue(name, ((DbConstantExpression)e).Value);
                    return "@" + name;
                }
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Cast:
                    return Scalar(((DbCastExpression)e).Argument);
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Case:
                {
                    var c = (DbCaseExpression)e;
                    return "(CASE" + string.Concat(c.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(c.Then[i])))
                        + " ELSE " + Scalar(c.Else) + " END)";
                }
                case DbExpressionKind.Function:
                {
                    var f = (DbFunctionExpression)e;
                    var args = f.Arguments.Select(Scalar).ToList();
                    if (f.Function.Name == "Concat") return "CONCAT(" + args[0] + ", " + args[1] + ")";
                    if (f.Function.Name == "IndexOf") return "LOCATE(" + args[0] + ", " + args[1] + ")";
                    break;
                }
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Scalar(b.Left) + op + Scalar(b.Right) + ")";
        }
    }
}
