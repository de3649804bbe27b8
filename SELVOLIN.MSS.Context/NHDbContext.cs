/*
 * Entity Framework context mapping the system, device and personnel entity sets onto SQL Server
 * tables whose names match the class names. The constructor turns off database initialization, so
 * EF never creates or alters the schema when a context is used. Changes to tables must go through
 * explicit migrations or be made in the database by hand. Each DbSet property name is also the
 * name callers use to query that set.
 */
using SELVOLIN.MSS.Entity.Device;
using SELVOLIN.MSS.Entity.Personnel;
using SELVOLIN.MSS.Entity.System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace SELVOLIN.MSS.Context
{
    /// <summary>
    /// EF 上下文對象
    /// </summary>
    public class NHDbContext : DbContext
    {
        /// <summary>
        /// EF resolves "NHDbContext" first as a connection string name in the config file; if no
        /// entry has that name, it is used as the database name.
        /// </summary>
        public NHDbContext() : base("NHDbContext")
        {
            // Passing null removes the initializer for this context type, so EF skips its
            // create-or-check step and expects the tables to exist already. The setting is static,
            // so repeating it on every construction has no extra effect.
            Database.SetInitializer<NHDbContext>(null);
        }

        #region System 系統管理

        /// <summary>
        /// 系統選項
        /// </summary>
        public DbSet<A001> A001 { get; set; }

        /// <summary>
        /// 角色權限
        /// </summary>
        public DbSet<A002> A002 { get; set; }

        /// <summary>
        /// 用戶表
        /// </summary>
        public DbSet<A003> A003 { get; set; }

        /// <summary>
        /// 角色表
        /// </summary>
        public DbSet<A004> A004 { get; set; }

        /// <summary>
        /// A005 has no summary here; use the entity class to see what it holds.
        /// </summary>
        public DbSet<A005> A005 { get; set; }

        /// <summary>
        /// 角色功能模塊
        /// </summary>
        public DbSet<A006> A006 { get; set; }

        /// <summary>
        /// 功能列表
        /// </summary>
        public DbSet<A007> A007 { get; set; }

        /// <summary>
        /// 操作軌跡
        /// </summary>
        public DbSet<A008> A008 { get; set; }

        /// <summary>
        /// 系統列表
        /// </summary>
        public DbSet<A009> A009 { get; set; }

        /// <summary>
        /// 操作記錄
        /// </summary>
        public DbSet<A010> A010 { get; set; }

        /// <summary>
        /// 操作類型
        /// </summary>
        public DbSet<A011> A011 { get; set; }
        #endregion System

        #region Device 設備管理

        #region B - 設備台賬

        /// <summary>
        /// 發電設備
        /// </summary>
        public DbSet<B001> B001 { get; set; }

        /// <summary>
        /// 通訊設備
        /// </summary>
        public DbSet<B002> B002 { get; set; }

        /// <summary>
        /// 网管服務器設備
        /// </summary>
        public DbSet<B003> B003 { get; set; }

        /// <summary>
        /// 安全系統設備
        /// </summary>
        public DbSet<B004> B004 { get; set; }

        /// <summary>
        /// 蓄配電設備
        /// </summary>
        public DbSet<B005> B005 { get; set; }

        /// <summary>
        /// 消防設備
        /// </summary>
        public DbSet<B006> B006 { get; set; }

        /// <summary>
        /// 空調設備
        /// </summary>
        public DbSet<B007> B007 { get; set; }

        /// <summary>
        /// 電源設備
        /// </summary>
        public DbSet<B008> B008 { get; set; }

        /// <summary>
        /// 動環監控設備
        /// </summary>
        public DbSet<B009> B009 { get; set; }

        /// <summary>
        /// 警告管理設備
        /// </summary>
        public DbSet<B010> B010 { get; set; }

        /// <summary>
        /// 整流設備
        /// </summary>
        public DbSet<B011> B011 { get; set; }

        /// <summary>
        /// ＵＰＳ
        /// </summary>
        public DbSet<B012> B012 { get; set; }

        /// <summary>
        /// 网络终端电源值守系统
        /// </summary>
        public DbSet<B013> B013 { get; set; }

        /// <summary>
        /// B014 to B027 belong to the device ledger region but carry no summaries; their meaning
        /// comes from their entity classes.
        /// </summary>
        public DbSet<B014> B014 { get; set; }

        public DbSet<B015> B015 { get; set; }

        public DbSet<B016> B016 { get; set; }

        public DbSet<B017> B017 { get; set; }

        public DbSet<B018> B018 { get; set; }

        public DbSet<B019> B019 { get; set; }

        public DbSet<B020> B020 { get; set; }

        public DbSet<B021> B021 { get; set; }

        public DbSet<B022> B022 { get; set; }

        public DbSet<B023> B023 { get; set; }

        public DbSet<B024> B024 { get; set; }

        public DbSet<B025> B025 { get; set; }

        public DbSet<B026> B026 { get; set; }

        public DbSet<B027> B027 { get; set; }

        #endregion B - 設備台賬

        #endregion Device

        #region Personnel 人員管理

        #region C - 人員调度

        /// <summary>
        /// The C sets jump from C011 to C025; only the sets listed here are mapped by this context.
        /// </summary>
        public DbSet<C001> C001 { get; set; }

        public DbSet<C002> C002 { get; set; }

        public DbSet<C003> C003 { get; set; }

        public DbSet<C004> C004 { get; set; }

        public DbSet<C005> C005 { get; set; }

        public DbSet<C006> C006 { get; set; }

        public DbSet<C007> C007 { get; set; }

        public DbSet<C008> C008 { get; set; }

        public DbSet<C009> C009 { get; set; }

        public DbSet<C010> C010 { get; set; }

        public DbSet<C011> C011 { get; set; }

        public DbSet<C025> C025 { get; set; }

        public DbSet<C026> C026 { get; set; }

        #endregion C - 人員调度

        #endregion Personnel

        /// <summary>
        /// With the pluralizing convention removed, entity A001 maps to table A001 rather than
        /// A001s, and every other set follows the same rule. Renaming a class therefore renames its
        /// table.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            //去掉複數
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
