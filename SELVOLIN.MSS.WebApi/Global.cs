using SELVOLIN.MSS.Jobs;
using System;
using System.Web;

namespace SELVOLIN.MSS.WebApi
{
    /// <summary>
    /// 程序启动：启动定时任务
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // This runs on every application start, so also after each recycle.
            MyJobScheduler.Start();
        }
    }
}
