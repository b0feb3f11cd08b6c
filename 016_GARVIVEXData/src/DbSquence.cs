/*
 * Produces increasing integer values by bumping a named row of T_Sequence in one transaction
 * through the IDbAccess it is given.
 */
using System;

namespace GARVIVEX.Data
{
    /// <summary>
    /// 基于 T_Sequence 表的序列
    /// </summary>
    public class DbSquence : ISquence
    {
        private readonly IDbAccess db;

        public DbSquence(IDbAccess db)
        {
            this.db = db;
        }

        /// <summary>
        /// 序列加 1 并返回新值
        /// </summary>
        public int nextval(string seqName)
        {
            // LAST_INSERT_ID(expr) stores the new value for this connection, so the select in the
            // same batch reads it back. ROW_COUNT() is 0 when no row has that name, which yields
            // null.
            var value = db.TransExecuteScalar<long?>(
                "update T_Sequence set value=LAST_INSERT_ID(ifnull(value,0)+1) where sequence_name=@name; select case when ROW_COUNT()>0 then LAST_INSERT_ID() end;",
                new PreParam("name", seqName));
            if (value == null)
                throw new InvalidOperationException("T_Sequence 中没有序列 " + seqName);
            return (int)value.Value;
        }
    }
}
