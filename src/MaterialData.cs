namespace bizFacade
{
    /// <summary>
    /// 当前发动机的数据，由工位程序设置
    /// </summary>
    public static class MaterialData
    {
        /// <summary>订单号</summary>
        public static string orderForm = "";
        /// <summary>订单计划发动机号</summary>
        public static string engineNumber_OrderPlan = "";
        /// <summary>发动机号</summary>
        public static string engineNumber = "";
        /// <summary>追踪代码</summary>
        public static string engineTraceCode = "";
        /// <summary>主物料号</summary>
        public static string mainMaterialNumber = "";
        /// <summary>工位号</summary>
        public static string opName = "";
        /// <summary>操作者工号</summary>
        public static string operatorCode = "";
        /// <summary>班次代码</summary>
        public static string operatorShift = "";
        /// <summary>SAP物料号</summary>
        public static string sAPMaterialNumber = "";
        /// <summary>发动机型号</summary>
        public static string engineNumberType = "";
        /// <summary>发动机型号代码</summary>
        public static string engineNumberCode = "";
        /// <summary>发动机机型</summary>
        public static string engineNumberBasicType = "";
    }
}
