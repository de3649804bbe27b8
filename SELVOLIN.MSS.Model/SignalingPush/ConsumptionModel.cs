using System;

namespace SELVOLIN.MSS.Model.SignalingPush
{
     public class ConsumptionModel
    {
        /// <summary>
        /// 员工编码
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// 餐厅编码
        /// </summary>
        public string DeptCode { get; set; }
        /// <summary>
        /// 1早餐(1,6),2午餐(2,7),3晚餐（3,8）,6-1加班早餐,7-2加班午餐,8-3加班晚餐
        /// </summary>
        public string Meals { get; set; }

        /// <summary>
        /// 就餐时间
        /// </summary>
        public DateTime MealsTime { get; set; }

        /// <summary>
        /// 就餐金额
        /// </summary>
        public string MealAmount { get; set; }

        /// <summary>
        /// 食堂抵扣金额
        /// </summary>
        public string eDeduction { get; set; }

        /// <summary>
        /// 补贴抵扣金额
        /// </summary>
        public string wDeduction { get; set; }

        /// <summary>
        /// 设备机型
        /// </summary>
        public string MachineNo { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// 就餐模式（C015005）
        /// </summary>
        public string DiningMode { get; set; }

        /// <summary>
        /// 定额（C015006）
        /// </summary>
        public string Quota { get; set; }

        /// <summary>
        /// 就餐限制（C015007）
        /// </summary>
        public string DiningLimit { get; set; }

        /// <summary>
        /// 钱包模式（C015008）
        /// </summary>
        public string WalletMode { get; set; }

        /// <summary>
        /// 抵扣方式（C015009）
        /// </summary>
        public string Deduction { get; set; }

        /// <summary>
        /// 上学时间（C015010）
        /// </summary>
        public string SchoolTime { get; set; }

        /// <summary>
        /// 时段编号（D002001）
        /// </summary>
        public string D002001 { get; set; }

        /// <summary>
        /// 时段参数，由 D002007 拼成
        /// </summary>
        public string D002002 { get; set; }
    }
}
