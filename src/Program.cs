/*
 * Builds and runs a web host whose Serilog logging writes to a SQL Server table, the console and
 * rolling log files. The SQL table and column options are prepared first and then captured by the
 * logging callback, which configures all three sinks before the app is built and run.
 */
using System.Data;
using Furion;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Sinks.MSSqlServer;

internal class Program
{
    private static void Main(string[] args)
    {
        // 创建Web应用程序构建器
        var builder = WebApplication.CreateBuilder(args).Inject();

        // 定义SQL Server日志接收器选项
        const string tableName = "sys_Serilog";// SqlServer日志表名
        // With AutoCreateSqlTable set, the sink creates sys_Serilog when that table does not yet
        // exist.
        var sinkOptions = new MSSqlServerSinkOptions
        {
            TableName = tableName, // 设置日志表名
            AutoCreateSqlTable = true, // 自动创建日志表
        };

        // 定义Serilog列选项，主要用于配置日志记录中的附加列
        var columnOptions = new ColumnOptions();
        // 从默认的StandardColumns集合中移除时间戳列和属性列，因为不需要记录这两项信息
        columnOptions.Store.Remove(StandardColumn.TimeStamp);
        // In each SqlColumn below, true allows nulls and a length of -1 makes NVarChar columns
        // unbounded.
        columnOptions.Store.Remove(StandardColumn.Properties);
        // 定义附加列的集合
        var columns = new List<SqlColumn>()
        {
            new SqlColumn("UserId", SqlDbType.Int,true,-1), // 用户ID列
            new SqlColumn("UserAgent", SqlDbType.NVarChar,true,-1), // 用户代理列
            new SqlColumn("Ip", SqlDbType.NVarChar,true,-1), // IP地址列
            new SqlColumn("RequestPath", SqlDbType.NVarChar,true,-1), // 请求路径列
            new SqlColumn("Controller", SqlDbType.NVarChar,true,-1), // 控制器列
            new SqlColumn("Action", SqlDbType.NVarChar,true,-1), // 方法名称列
            new SqlColumn("Parameter", SqlDbType.NVarChar,true,-1), // 参数列
        };
        // 将自定义列集合赋值给columnOptions的AdditionalColumns属性
        columnOptions.AdditionalColumns = columns;
        // 配置Serilog日志记录到数据库、日志文件和控制台
        builder.Host.UseSerilogDefault(config =>
        {
            // Used only by the console sink: the level prints as three upper-case letters,
            // properties print as JSON, and 50 dashes separate entries.
            string outputTemplate = "{NewLine}【{Level:u3}】{Timestamp:yyyy-MM-dd HH:mm:ss.fff}" +
                                          "{NewLine}#Msg#{Message:lj}" +
                                          "{NewLine}#Pro #{Properties:j}" +
                                          "{NewLine}#Exc#{Exception}" +
                                          new string('-', 50);
            // Each sink is wrapped in an async buffer of 10000 events. The file sink's 1073741824
            // bytes is 1 GiB, and files roll daily or on reaching that size, keeping at most 31.
            config.WriteTo.Async(c =>
                c.MSSqlServer(App.Configuration.GetConnectionString("Zalvirio_BaseData"), sinkOptions, columnOptions: columnOptions), 10000)
                .WriteTo.Async(c => c.Console(outputTemplate: outputTemplate), 10000)
                .WriteTo.Async(c => c.File($"{AppDomain.CurrentDomain.BaseDirectory}Logs\\Log.log",
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1073741824,
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 31), 10000)
                ;
        });
        var app = builder.Build();
        // Run blocks until the host shuts down.
        app.Run();
    }
}
