/*
 * Translates lambda expressions over an entity into MySQL text, and writes every value into a
 * shared DynamicParameters under the names prefix0, prefix1 and so on. Visit walks the tree
 * recursively. A subtree that does not mention the lambda parameter is compiled, run in-process
 * and bound as a parameter. Members of the parameter become quoted column names, and operators
 * become SQL operators. Condition wraps Visit in boolean positions so a bare boolean gets an
 * explicit comparison. Each instance numbers parameters with its own counter, so instances sharing
 * one DynamicParameters need different prefixes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dapper;
using GARVIVEX.Base;

namespace GARVIVEX.Data.Condition
{
    /// <summary>
    /// 把筛选表达式（s => s.a == x &amp;&amp; ...）与成员初始化表达式（s => new T { a = x }）译为带参数的 SQL
    /// </summary>
    internal class SqlExpression
    {
        private readonly DynamicParameters parameters;
        private readonly string prefix;
        /// <summary>
        /// Suffix for the next parameter name. It grows with each AddParameter call and is never
        /// reset.
        /// </summary>
        private int index;

        public SqlExpression(DynamicParameters parameters, string prefix)
        {
            this.parameters = parameters;
            this.prefix = prefix;
        }

        /// <summary>
        /// 筛选条件；filters 为 null 时返回 "1=1"
        /// </summary>
        public string Where(LambdaExpression filters)
        {
            // A null filter matches all rows.
            if (filters == null)
                return "1=1";
            return Condition(filters.Body);
        }

        /// <summary>
        /// 成员初始化 → SET 列表；geometry 列经 GEOMFROMTEXT 写入
        /// </summary>
        public string Set(LambdaExpression updater, ICollection<string> geometryColumns)
        {
            // Only the form s => new T { a = x, ... } is accepted, and each binding becomes
            // `a`=<translated value>.
            var init = updater.Body as MemberInitExpression;
            if (init == null)
                throw new NotSupportedException("更新表达式必须是 s => new T { ... }：" + updater);
            var sets = new List<string>();
            foreach (MemberAssignment binding in init.Bindings)
            {
                var name = binding.Member.Name;
                // The value may use other columns, so s => new T { n = s.n + 1 } gives
                // `n`=(`n`+@u0).
                var value = Visit(binding.Expression);
                // A geometry column receives WKT text, so its value is wrapped in GEOMFROMTEXT.
                if (geometryColumns.Contains(name, StringComparer.OrdinalIgnoreCase))
                    value = "GEOMFROMTEXT(" + value + ")";
                sets.Add(MySqlDbAccess.Quote(name) + "=" + value);
            }
            return string.Join(",", sets);
        }

        private string Condition(Expression node)
        {
            // s => s.flag becomes `flag`=@w0 with true bound. s => true is evaluated first to @w0
            // and becomes @w0=@w1. Comparisons, calls and not already produce a condition and are
            // returned as they are.
            var sql = Visit(node);
            // 单独的布尔成员或常量，如 s => s.flag、s => true
            if (IsBoolean(node) && !(node is BinaryExpression) && !(node is MethodCallExpression) && node.NodeType != ExpressionType.Not)
                return sql + "=" + AddParameter(true);
            return sql;
        }

        private static bool IsBoolean(Expression node)
        {
            return node.Type == typeof(bool) || node.Type == typeof(bool?);
        }

        private string AddParameter(object value)
        {
            // The returned text carries the @ that MySQL needs; for example, the third value with
            // prefix w is @w2.
            var name = prefix + (index++);
            parameters.Add(name, value);
            return "@" + name;
        }

        private static bool HasParameter(Expression node)
        {
            // Whether a subtree mentions a lambda parameter decides between SQL translation and
            // in-process evaluation.
            var finder = new ParameterFinder();
            finder.Visit(node);
            return finder.Found;
        }

        private static object Evaluate(Expression node)
        {
            var constant = node as ConstantExpression;
            if (constant != null)
                return constant.Value;
            // Anything other than a constant, such as a captured local or a method call on one, is
            // compiled into a lambda and invoked, so that code runs at translation time.
            return Expression.Lambda(node).Compile().DynamicInvoke();
        }

        private string Value(object value)
        {
            // null becomes the literal NULL rather than a parameter, so s => new T { a = null }
            // writes `a`=NULL.
            if (value == null)
                return "NULL";
            // Enum values are bound as their Int32 number.
            if (value.GetType().IsEnum)
                value = Convert.ToInt32(value);
            return AddParameter(value);
        }

        private string Visit(Expression node)
        {
            // For example, in s => s.id == ids[0] the right side does not mention s, so ids[0] is
            // evaluated now and bound as a parameter.
            if (!HasParameter(node))
                return Value(Evaluate(node));

            switch (node.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.OrElse:
                    {
                        var b = (BinaryExpression)node;
                        // Each side goes through Condition, so a bare boolean column inside && or
                        // || still gets =true. The pair is parenthesised so mixed and/or keep
                        // their precedence.
                        return "(" + Condition(b.Left) + (node.NodeType == ExpressionType.AndAlso ? " and " : " or ") + Condition(b.Right) + ")";
                    }
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                    {
                        var b = (BinaryExpression)node;
                        var equal = node.NodeType == ExpressionType.Equal;
                        // A side that evaluates to null turns == into is null and != into is not
                        // null, because = NULL never matches in SQL. s => s.name == null gives
                        // `name` is null.
                        if (IsNull(b.Right))
                            return Visit(b.Left) + (equal ? " is null" : " is not null");
                        if (IsNull(b.Left))
                            return Visit(b.Right) + (equal ? " is null" : " is not null");
                        return "(" + Visit(b.Left) + (equal ? "=" : "<>") + Visit(b.Right) + ")";
                    }
                case ExpressionType.LessThan: return Binary(node, "<");
                case ExpressionType.LessThanOrEqual: return Binary(node, "<=");
                case ExpressionType.GreaterThan: return Binary(node, ">");
                case ExpressionType.GreaterThanOrEqual: return Binary(node, ">=");
                case ExpressionType.Add:
                case ExpressionType.AddChecked:
                    // String + becomes concat, because + in MySQL is numeric. s.a + "x" becomes
                    // concat(`a`,@w0).
                    if (node.Type == typeof(string))
                    {
                        var b = (BinaryExpression)node;
                        return "concat(" + Visit(b.Left) + "," + Visit(b.Right) + ")";
                    }
                    return Binary(node, "+");
                case ExpressionType.Subtract:
                case ExpressionType.SubtractChecked: return Binary(node, "-");
                case ExpressionType.Multiply:
                case ExpressionType.MultiplyChecked: return Binary(node, "*");
                case ExpressionType.Divide: return Binary(node, "/");
                case ExpressionType.Modulo: return Binary(node, "%");
                case ExpressionType.Coalesce:
                    {
                        var b = (BinaryExpression)node;
                        // ?? becomes ifnull(left,right).
                        return "ifnull(" + Visit(b.Left) + "," + Visit(b.Right) + ")";
                    }
                case ExpressionType.Not:
                    return "not (" + Condition(((UnaryExpression)node).Operand) + ")";
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                case ExpressionType.Quote:
                    // Casts are dropped, so (int?)s.id or an enum-to-int conversion becomes the
                    // bare column.
                    return Visit(((UnaryExpression)node).Operand);
                case ExpressionType.MemberAccess:
                    {
                        var m = (MemberExpression)node;
                        // Only a member directly on the lambda parameter is a column. A deeper
                        // access such as s.a.b ends in NotSupportedException, unless it is string
                        // Length or Nullable Value.
                        if (m.Expression is ParameterExpression)
                            return MySqlDbAccess.Quote(m.Member.Name);
                        // s.name.Length 等
                        if (m.Member.Name == "Length" && m.Member.DeclaringType == typeof(string))
                            return "char_length(" + Visit(m.Expression) + ")";
                        // s.n.Value on a nullable column is just the column.
                        if (m.Member.Name == "Value" && Nullable.GetUnderlyingType(m.Expression.Type) != null)
                            return Visit(m.Expression);
                        // break leads to the NotSupportedException after the switch.
                        break;
                    }
                case ExpressionType.Call:
                    return Call((MethodCallExpression)node);
            }
            throw new NotSupportedException("表达式无法转换为SQL：" + node);
        }

        private static bool IsNull(Expression node)
        {
            // Casts are peeled off, so a converted null such as (int?)null is still recognised.
            while (node.NodeType == ExpressionType.Convert)
                node = ((UnaryExpression)node).Operand;
            return !HasParameter(node) && Evaluate(node) == null;
        }

        private string Binary(Expression node, string op)
        {
            var b = (BinaryExpression)node;
            return "(" + Visit(b.Left) + op + Visit(b.Right) + ")";
        }

        private string Call(MethodCallExpression call)
        {
            var method = call.Method;
            // The pattern is bound as given, so the caller supplies the % and _ wildcards.
            if (method.DeclaringType == typeof(FormulaHelper) && method.Name == "Like")
                return Visit(call.Arguments[0]) + " like " + Visit(call.Arguments[1]);
            if (method.DeclaringType == typeof(string) && call.Object != null && call.Arguments.Count == 1
                && (method.Name == "Contains" || method.Name == "StartsWith" || method.Name == "EndsWith"))
            {
                var column = Visit(call.Object);
                // The search text must not depend on the row. It is evaluated once and wrapped:
                // Contains("ab") gives %ab%, StartsWith gives ab%, EndsWith gives %ab.
                if (HasParameter(call.Arguments[0]))
                    throw new NotSupportedException("表达式无法转换为SQL：" + call);
                var text = (Evaluate(call.Arguments[0]) ?? "").ToString();
                var pattern = (method.Name == "StartsWith" ? "" : "%") + text + (method.Name == "EndsWith" ? "" : "%");
                return column + " like " + AddParameter(pattern);
            }
            // list.Contains(s.id) / Enumerable.Contains(array, s.id) → in
            if (method.Name == "Contains")
            {
                Expression source = null, item = null;
                // Handles both static Enumerable.Contains(source, item) and instance
                // Contains(item) on a collection. The source must not reference the row.
                if (method.IsStatic && call.Arguments.Count == 2) { source = call.Arguments[0]; item = call.Arguments[1]; }
                else if (!method.IsStatic && call.Arguments.Count == 1) { source = call.Object; item = call.Arguments[0]; }
                if (source != null && !HasParameter(source))
                {
                    var values = ((IEnumerable)Evaluate(source) ?? new object[0]).Cast<object>().ToList();
                    // An empty or null collection can match nothing, so the result is the
                    // always-false condition 1=0.
                    if (values.Count == 0)
                        return "1=0";
                    // Each element becomes its own parameter through Value, so ids {3, 7} give
                    // `id` in (@w0,@w1).
                    return Visit(item) + " in (" + string.Join(",", values.Select(Value)) + ")";
                }
            }
            // x.ToString() on a column yields just the column.
            if (method.Name == "ToString" && call.Arguments.Count == 0 && call.Object != null)
                return Visit(call.Object);
            throw new NotSupportedException("表达式无法转换为SQL：" + call);
        }

        /// <summary>
        /// Sets Found when any ParameterExpression appears in a subtree. Found stays false for
        /// trees built only from captured values.
        /// </summary>
        private class ParameterFinder : ExpressionVisitor
        {
            public bool Found;

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }
}
