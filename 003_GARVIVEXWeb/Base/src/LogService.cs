/*
 * Process-wide log4net wrapper reached through Instance. The private constructor configures the
 * assembly's log repository once, so every caller shares one logger.
 */
using System;
using log4net;
using log4net.Config;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 日志（log4net：配置取自程序配置文件的 log4net 节，没有时输出到控制台）
    /// </summary>
    public class LogService
    {
        public static readonly LogService Instance = new LogService();

        private readonly ILog log;

        private LogService()
        {
            // Configuration already applied elsewhere is kept; otherwise the config file section
            // is used, and the console fallback applies only when neither exists.
            var repository = LogManager.GetRepository(typeof(LogService).Assembly);
            if (!repository.Configured && System.Configuration.ConfigurationManager.GetSection("log4net") != null)
                XmlConfigurator.Configure(repository);
            if (!repository.Configured)
                BasicConfigurator.Configure(repository);
            log = LogManager.GetLogger(typeof(LogService));
        }

        public void Exception(Exception ex, string message)
        {
            // Logged at Error level with the exception attached.
            log.Error(message, ex);
        }

        public void Info(string message)
        {
            log.Info(message);
        }
    }
}
