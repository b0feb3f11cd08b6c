using System;
using System.Collections.Generic;
using System.Data;
using GARVIVEX.Base;
using Dapper;
using System.Linq.Expressions;

namespace GARVIVEX.Data
{
    public interface IDbAccess
    {
        string ConnectionString { get; }
        #region 基本操作
        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T">实体T</typeparam>
        /// <param name="model">实体数据</param>
        /// <returns>成功，返回int值，失败则返回0值</returns>
        int Add<T>(T model) where T : BaseModel<int>;
        /// <summary>
        /// 添加扩展实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="model">实体</param>
        int AddExtension<T>(T model) where T : BaseModel<int>;
        /// <summary>
        /// 批量添加实体列表
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="modelList">实体列表</param>
        /// <param name="isWithTrans">是否启用事务，默认不启用</param>
        /// <returns>插入最后实体对象的ID值</returns>
        long Add<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>;

        /// <summary>
        /// 删除实体 - 单个
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="model">实体</param>
        /// <returns>是否成功</returns>
        bool Delete<T>(T model) where T : BaseModel<int>;
        /// <summary>
        /// 删除实体 - 单个
        /// </summary>
        /// <typeparam name="TModel">实体类型</typeparam>
        /// <param name="id">实体ID</param>
        /// <returns>是否成功</returns>
        bool Delete<TModel>(int id) where TModel :  BaseModel<int>, new();
        /// <summary>
        /// 删除实体 - 批量
        /// </summary>
        /// <typeparam name="TModel">实体类型</typeparam>
        /// <param name="ids">实体ID列表</param>
        /// <param name="isWithTrans">是否启用事务，默认不启用</param>
        /// <returns>是否成功</returns>
        bool Delete<TModel>(int[] ids, bool isWithTrans = false) where TModel :  BaseModel<int>, new();
        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="modelList">实体列表</param>
        /// <param name="isWithTrans">是否启用事务，默认不启用</param>
        /// <returns>是否成功</returns>
        bool Delete<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>;

        /// <summary>
        /// 删除实体 - 按条件删除
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="filters">筛选条件</param>
        /// <returns>是否成功</returns>
        int Delete<T>(Expression<Func<T, bool>> filters)
          where T : BaseModel<int>, new();
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="model">实体</param>
        void Update<T>(T model) where T : BaseModel<int>;

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="updater">需要修改的实体匿名函数</param>
        /// <param name="filters">筛选条件</param>
        void Update<T>(Expression<Func<T, T>> updater, Expression<Func<T, bool>> filters) where T : BaseModel<int>;
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="updater">需要修改的实体匿名函数</param>
        /// <param name="id">修改的实体ID</param>
        void Update<T>(Expression<Func<T, T>> updater, int id) where T : BaseModel<int>;

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="modelList">实体列表</param>
        /// <param name="isWithTrans">是否启用事务，默认不启用</param>
        void Update<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>;
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="id">实体ID</param>
        /// <returns>实体，未找到的则返回为NULL</returns>
        T Get<T>(int id) where T : BaseModel<int>;
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="filters">筛选条件</param>
        /// <param name="field">需要返回的行<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example> </param>
        T Get<T>(Expression<Func<T, bool>> filters, string field = "*") where T : BaseModel<int>;

        /// <summary>
        /// 判断符合表达式的数据记录是否存在
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="filters">筛选条件</param>
        bool Exist<T>(Expression<Func<T, bool>> filters);

        /// <summary>
        /// 获得统计表达式的数据记录数
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="filters">筛选条件</param>
        int Count<T>(Expression<Func<T, bool>> filters);

        TReturn Sum<T, TReturn>(string column,Expression<Func<T, bool>> filters);
        TReturn Max<T, TReturn>(string column, Expression<Func<T, bool>> filters);
        TReturn Min<T, TReturn>(string column, Expression<Func<T, bool>> filters);

        /// <summary>
        /// 查询并分页
        /// </summary>
        /// <param name="query">查询的参数</param>
        /// <param name="sql">sql语句</param>
        /// <param name="parameters">参数信息</param>
        TableResult<T> Query<T>(TableQuery query, string sql, params PreParam[] parameters);
        /// <summary>
        /// 查询并分页
        /// </summary>
        /// <typeparam name="T">需要筛选的实体</typeparam>
        /// <param name="query">查询的对象设置</param>
        /// <param name="where">筛选条件</param>
        /// <param name="field">需要返回的行<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example> </param>
        /// <param name="tablename">表名称，不传值的话表示从实体类型中获取</param>
        /// <param name="parameters">参数列表</param>
        /// <returns>成功则返回实体列表，失败则返回NULL</returns>
        TableResult<T> Query<T>(TableQuery query, string where, string field = "*", string tablename = "", params PreParam[] parameters);
        /// <summary>
        /// 查询并分页
        /// </summary>
        /// <typeparam name="T">需要筛选的实体</typeparam>
        /// <param name="filters">筛选条件,可以为空表示查询所有</param>
        /// <param name="field">需要返回的行<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example></param>
        /// <param name="orderString"> 排序字段 `Id` DESC<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example></param>
        ///  <param name="tablename">表名称，不传值的话表示从实体类型中获取</param>
        /// <returns>成功则返回实体列表，失败则返回NULL</returns>
        TableResult<T> Query<T>(Expression<Func<T, bool>> filters, string field = "*", string orderString = "", string tablename = "");

        /// <summary>
        /// 查询并分页
        /// </summary>
        /// <param name="filters">筛选条件,可以为空表示查询所有</param>
        /// <param name="field">需要返回的行<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example></param>
        /// <param name="tablename">表名称，不传值的话表示从实体类型中获取</param>
        TableResult<T> Query<T>(TableQuery query, Expression<Func<T, bool>> filters, string field = "*", string tablename = "");


        /// <summary>
        /// 带查询条件查询
        /// </summary>
        /// <param name="filters">筛选条件</param>
        /// <param name="field">需要返回的行<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example> </param>
        /// <param name="orderString"> 排序字段 `Id` DESC<example>如：`UserName`,如果需要返回多列，则需要写明字段，用逗号隔开</example></param>
        /// <param name="tablename"> 表名称</param>
        IEnumerable<T> QueryIEnumerable<T>(Expression<Func<T, bool>> filters, string field = "*", string orderString = "", string tablename = "");

        /// <summary>
        /// 获查询数据
        /// </summary>
        /// <param name="sql">sql语句</param>
        DataTable QueryDataTable(string sql, params PreParam[] parameters);
        /// <summary>
        /// 获查询数据
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <param name="field">字段名</param>
        /// <param name="order">排序条件</param>
        /// <param name="tablename">表名称默认不传表示实体类型名称</param>
        /// <param name="parameters">参数列表</param>
        DataTable QueryDataTable<T>(string where, string field = "*", string order = "", string tablename = "", params PreParam[] parameters);

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <typeparam name="T">实体表名类型</typeparam>
        /// <returns>数据列表</returns>
        IEnumerable<T> GetAll<T>() where T : class;

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="sql">T-sql语句</param>
        /// <param name="parameters">参数列表</param>
        int Excute(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="sql">T-sql语句</param>
        IDataReader ExecuteReader(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="sql">T-sql语句</param>
        /// <param name="parameters">参数列表</param>
        object ExecuteScalar(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="sql">T-sql语句</param>
        /// <param name="parameters">参数列表</param>
        T ExecuteScalar<T>(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行增删改SQL(启用事务)
        /// </summary>
        /// <param name="sql">执行的SQl</param>
        /// <param name="parameters">参数列表</param>
        /// <returns>影响的行数</returns>
        int TransExcute(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行reader查询语句（启用事务）
        /// </summary>
        /// <param name="sql">执行的sql语句</param>
        /// <param name="parameters">参数列表</param>
        /// <returns>DataReader</returns>
        IDataReader TransExecuteReader(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行第一个Reader对象
        /// </summary>
        /// <param name="sql">执行的sql语句</param>
        /// <param name="parameters">参数列表</param>
        /// <returns>第一个Reader对象</returns>
        object TransExecuteScalar(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行第一个Reader对象（范型）
        /// </summary>
        /// <param name="sql">执行的sql语句</param>
        /// <param name="parameters">参数列表</param>
        /// <returns>第一个Reader对象</returns>
        T TransExecuteScalar<T>(string sql, params PreParam[] parameters);
        /// <summary>
        /// 执行查询第一条数据
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        T QueryFirst<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 执行查询第一条数据（可为null）
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        T QueryFirstOrDefault<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 查询并返回单个对象
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        /// <returns>返回单个对象</returns>
        T QuerySingle<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 查询并返回多个结果集
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        /// <returns>返回多个结果集</returns>
        TableResult<T> QueryMultiple<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 查询并返回单个对象（可为null）
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        T QuerySingleOrDefault<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 查询并返回列表
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        IEnumerable<T> Query<T>(string sql, params PreParam[] parameters);

        /// <summary>
        /// 查询并返回列表
        /// </summary>
        /// <param name="type">返回类型</param>
        /// <param name="sql">SQL语句或存储过程名称</param>
        /// <param name="parameters">参数</param>
        IEnumerable<dynamic> Query(Type type, string sql, params PreParam[] parameters);
        string GetWhereString<T>(Expression<Func<T, bool>> filters, DynamicParameters dynParameters);
        #endregion
    }
}
