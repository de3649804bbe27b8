/*
 * Holds one shared Quartz scheduler for starting and rescheduling jobs. The static constructor
 * sets that scheduler before any static method runs. The Start methods build a job and trigger
 * from a name, register them, then start the scheduler. The ModifyJob overloads change an existing
 * trigger and reschedule it under its own key.
 */
using SELVOLIN.MSS.Common;
using Quartz;
using Quartz.Impl;
using System;
using System.Threading.Tasks;

namespace SELVOLIN.MSS.Jobs
{
    public class QuartzHelper
    {


        /// <summary>   
        /// 任务调度   
        /// </summary>   
        private static Task<IScheduler> schedulerTask = StdSchedulerFactory.GetDefaultScheduler();

        /// <summary>   
        /// 调度器 
        /// </summary> 
        private static IScheduler scheduler;
        /// <summary> 
        /// 锁 
        /// </summary> 
        private static readonly object objlock = new object();


        /// <summary>
        /// Static field initializers run before this body, so schedulerTask already exists here;
        /// reading Result blocks until the default scheduler is ready.
        /// </summary>
        static QuartzHelper()
        {

            if (scheduler == null)
            {
                lock (objlock)
                {
                    if (scheduler == null)
                    {
                        scheduler = schedulerTask.Result;
                    }
                }
            }
        }


        /// <summary>  
        /// Simple模式的间隔任务  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="name"></param>  
        /// <param name="simpleInterval"></param>  
        public static void StartJobWithSimple<T>(string name, Action<SimpleScheduleBuilder> simpleInterval) where T : IJob
        {
            // For the name "Foo", the job key is Foo_job in the group Foo_group.
            IJobDetail job = JobBuilder.Create<T>().WithIdentity(name + "_job", name + "_group").Build();

            // The trigger gets no identity here, so its key is generated when it is built; the
            // caller's action sets the interval and repeat count.
            ISimpleTrigger trigger = TriggerBuilder.Create()
                .StartNow()//立即执行  
                .WithSimpleSchedule(simpleInterval)
                .Build() as ISimpleTrigger;


            scheduler.ScheduleJob(job, trigger);
            scheduler.Start();
        }
        /// <summary>  
        /// 修改一个Simple模式任务的间隔  
        /// </summary>  
        public static void ModifyJob(IJobDetail job, ISimpleTrigger trigger, TimeSpan SimpleTime)
        {
            // The passed trigger is changed in place; RescheduleJob then replaces the stored
            // trigger with the same key, so the new interval takes effect.
            trigger.RepeatInterval = SimpleTime;

            scheduler.RescheduleJob(trigger.Key, trigger);
        }


        /// <summary>  
        /// Cron表达式模式的定期任务  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="name"></param>  
        /// <param name="CronExpression"></param>  
        public static void StartJobWithCron<T>(string name, string CronExpression) where T : IJob
        {
            IJobDetail job = JobBuilder.Create<T>().WithIdentity(name + "_job", name + "_group").Build();

            // The trigger key is the name plus _trigger, in the same group as the job; missed fire
            // times are skipped, and the next run follows the cron schedule.
            ICronTrigger trigger = TriggerBuilder.Create()
                .StartNow().
                WithIdentity(name + "_trigger", name + "_group").
                WithCronSchedule(CronExpression, w => w.WithMisfireHandlingInstructionDoNothing()).//错过的不执行  
                Build() as ICronTrigger;

            scheduler.ScheduleJob(job, trigger);
            scheduler.Start();
        }


        /// <summary>  
        /// 修改指定Cron表达式模式的任务  
        /// </summary>  
        /// <param name="job"></param>  
        /// <param name="trigger"></param>  
        /// <param name="CronExpression"></param>  
        public static void ModifyJob(IJobDetail job, ICronTrigger trigger, string CronExpression)
        {
            // The new expression is set on the passed trigger, which then replaces the stored
            // trigger that has the same key.
            trigger.CronExpressionString = CronExpression;

            scheduler.RescheduleJob(trigger.Key, trigger);
        }
    }


}
