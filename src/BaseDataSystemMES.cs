/*
 * Wraps calls to the MES database for assembly stations. Most public methods build a SqlParameter
 * array, pass it with a stored procedure name to
 * DataLinkMesWork.DataAccess.ExecuteStoredProcedure, and return that call's bool result. Query
 * methods preset their out arguments to defaults and mark some parameters as Output. They copy the
 * output values back only when the call succeeds, so a false return leaves the defaults in place.
 * The methods keep no state of their own: persistent data lives in the database, and the one
 * private helper reads the static MaterialData fields. Nothing in the class enforces an order of
 * calls between methods.
 */
using System;
using System.Data;

namespace bizFacade
{
    public partial class BaseDataSystemMES
    {
        /// <summary>
        /// Copies the current engine's static MaterialData fields into a one-row DataTable, one
        /// field per column, and returns the table without touching the database.
        /// </summary>
        private static DataTable TraceCodeDataTableUpdate_Access()
        {
            // Every column name assigned below must exist in the table this creates; the DataRow
            // indexer throws ArgumentException for an unknown column name.
            DataTable dt = CreateEngineTraceCodeDataTable();
            // NewRow gives a row with the table's schema but leaves it detached, so the
            // assignments below do not yet show up in dt.Rows.
            DataRow dr = dt.NewRow();
            dr["订单号"] = MaterialData.orderForm;
            dr["订单计划发动机号"] = MaterialData.engineNumber_OrderPlan;
            dr["发动机号"] = MaterialData.engineNumber;
            dr["追踪代码"] = MaterialData.engineTraceCode;
            dr["主物料号"] = MaterialData.mainMaterialNumber;
            dr["工位号"] = MaterialData.opName;
            dr["操作者工号"] = MaterialData.operatorCode;
            dr["班次代码"] = MaterialData.operatorShift;
            dr["SAP物料号"] = MaterialData.sAPMaterialNumber;
            dr["发动机型号"] = MaterialData.engineNumberType;
            dr["发动机型号代码"] = MaterialData.engineNumberCode;
            dr["发动机机型"] = MaterialData.engineNumberBasicType;
            // Without this Add the row stays detached and the caller would get a table with zero
            // rows.
            dt.Rows.Add(dr);
            return dt;
        }

        #region *************************************【匹配】***************************************

        #region 上下限工位状态——带使能位
        /// <summary>
        /// 扭矩发送工位条码（带使能位）
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="orderForm">订单号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <param name="engineID">发动机号</param>
        /// <param name="palletCode">托盘号</param>
        /// <param name="isRepair">是否拆解件（返修号）</param>
        /// <param name="repairCode">拆解返修条码（返修条码）</param>
        /// <returns></returns>
        public static bool OpName_MIS_Moby_Select(string opName, out string orderForm, out int engineTypeID, out string engineType,
            out string engineID, out string palletCode, out int isRepair, out string repairCode)
        {
            // The outs are preset so that a failed call still leaves every out argument defined:
            // strings empty and integers zero.
            orderForm = "";
            engineTypeID = 0;
            engineType = "";
            engineID = "";
            palletCode = "";
            isRepair = 0;
            repairCode = "";

            // This is the stored procedure name, not SQL text; ExecuteStoredProcedure receives it
            // together with the parameter array.
            string strSql = "测量数据工位_监控系统_MOBY_查询";
            // Slot 0 is the only input; slots 1 to 7 are outputs that are read back by index
            // below, so their positions must stay in step with the reads.
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[8];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            // An output string needs an explicit size; a value longer than 50 characters comes
            // back cut to 50.
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", SqlDbType.NVarChar, 50);
            paraArray[1].Direction = ParameterDirection.Output;
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@产品型号代码", SqlDbType.Int, 4);
            paraArray[2].Direction = ParameterDirection.Output;
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@发动机型号", SqlDbType.NVarChar, 50);
            paraArray[3].Direction = ParameterDirection.Output;
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@发动机号", SqlDbType.NVarChar, 50);
            paraArray[4].Direction = ParameterDirection.Output;
            paraArray[5] = new System.Data.SqlClient.SqlParameter("@托盘号", SqlDbType.NVarChar, 50);
            paraArray[5].Direction = ParameterDirection.Output;
            paraArray[6] = new System.Data.SqlClient.SqlParameter("@拆解标志", SqlDbType.Int, 4);
            paraArray[6].Direction = ParameterDirection.Output;
            paraArray[7] = new System.Data.SqlClient.SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50);
            paraArray[7].Direction = ParameterDirection.Output;

            // The same SqlParameter objects are filled by the call, which is why the outputs are
            // read from paraArray afterwards and not from new variables.
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                orderForm = paraArray[1].Value.ToString();
                // Convert.ToInt32 throws on DBNull, so the procedure has to set this output; if it
                // comes back NULL the method throws instead of returning false. A stored 3 yields
                // engineTypeID 3.
                engineTypeID = Convert.ToInt32(paraArray[2].Value);
                engineType = paraArray[3].Value.ToString();
                engineID = paraArray[4].Value.ToString();
                palletCode = paraArray[5].Value.ToString();
                isRepair = Convert.ToInt32(paraArray[6].Value);
                repairCode = paraArray[7].Value.ToString();
                return true;
            }
            else
            {
                // The out arguments keep the empty and zero values set at the top.
                return false;
            }
        }
        #endregion

        #region 上下限工位状态——获得订单信息
        /// <summary>
        /// 获得订单信息
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="orderForm">订单号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <param name="engineID">发动机号</param>
        /// <param name="palletCode">托盘号</param>
        /// <param name="isRepair">是否拆解件（返修号）</param>
        /// <param name="repairCode">拆解返修条码（返修条码）</param>
        /// <returns></returns>
        public static bool OrderFormByOpName_Select(string opName, out string orderForm, out int engineTypeID, out string engineType,
            out string engineID, out string palletCode, out int isRepair, out string repairCode)
        {
            // These presets are what the caller sees when the call fails; they match the defaults
            // of OpName_MIS_Moby_Select.
            orderForm = "";
            engineTypeID = 0;
            engineType = "";
            engineID = "";
            palletCode = "";
            isRepair = 0;
            repairCode = "";

            // This uses the same eight-parameter layout and read-back as OpName_MIS_Moby_Select,
            // and only the procedure differs. A change to one parameter list has to be matched in
            // the reads below.
            string strSql = "测量数据工位_获得订单_查询";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[8];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", SqlDbType.NVarChar, 50);
            paraArray[1].Direction = ParameterDirection.Output;
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@产品型号代码", SqlDbType.Int, 4);
            paraArray[2].Direction = ParameterDirection.Output;
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@发动机型号", SqlDbType.NVarChar, 50);
            paraArray[3].Direction = ParameterDirection.Output;
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@发动机号", SqlDbType.NVarChar, 50);
            paraArray[4].Direction = ParameterDirection.Output;
            paraArray[5] = new System.Data.SqlClient.SqlParameter("@托盘号", SqlDbType.NVarChar, 50);
            paraArray[5].Direction = ParameterDirection.Output;
            paraArray[6] = new System.Data.SqlClient.SqlParameter("@拆解标志", SqlDbType.Int, 4);
            paraArray[6].Direction = ParameterDirection.Output;
            paraArray[7] = new System.Data.SqlClient.SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50);
            paraArray[7].Direction = ParameterDirection.Output;

            // Both integer outputs go through Convert.ToInt32, so the procedure must return
            // non-NULL values for them.
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                orderForm = paraArray[1].Value.ToString();
                engineTypeID = Convert.ToInt32(paraArray[2].Value);
                engineType = paraArray[3].Value.ToString();
                engineID = paraArray[4].Value.ToString();
                palletCode = paraArray[5].Value.ToString();
                isRepair = Convert.ToInt32(paraArray[6].Value);
                repairCode = paraArray[7].Value.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region  上下限工位MOBY标志位增加
        /// <summary>
        /// 上下限工位MOBY标志位增加
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="tagType">变量类型</param>
        /// <param name="tagValue">变量值</param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert(string opName, string tagType, string tagValue)
        {
            // All three inputs are passed as strings, so ADO.NET infers NVarChar for each of them.
            // The type and value are both text, not typed values.
            string strSql = "北汽福田工位状态监控MOBY_增加";
            // The array size equals the number of parameters filled; an unassigned slot would
            // leave a null entry in the array passed to the call.
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@变量类型", tagType);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@变量值", tagValue);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion
        #endregion

        #region 上下限工信息流工位机交互
        /// <summary>
        /// 工位数据反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="orderForm">订单号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <param name="engineID">发动机号</param>
        /// <param name="palletCode">托盘号</param>
        /// <param name="repairCode">返修标志</param>
        /// <param name="Is_repairBarcode">拆解件标志</param>
        /// <param name="repairBarcode">拆解返修条码</param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert(string opName, string orderForm, int engineTypeID, string engineType,
            string engineID, int palletCode, int repairCode, int Is_repairBarcode, string repairBarcode)
        {
            // This overload shares its name with the three-string version above; the compiler
            // picks it by the nine-argument list. All nine parameters are inputs, and nothing
            // comes back except the success flag.
            string strSql = "测量数据工位_监控系统_MOBY_增加";
            // palletCode, repairCode and Is_repairBarcode are ints here, so the parameters built
            // from them are inferred as Int rather than NVarChar.
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[9];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", orderForm);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@产品型号代码", engineTypeID);
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@发动机型号", engineType);
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@发动机号", engineID);
            paraArray[5] = new System.Data.SqlClient.SqlParameter("@托盘号", palletCode);
            paraArray[6] = new System.Data.SqlClient.SqlParameter("@返修标志", repairCode);
            paraArray[7] = new System.Data.SqlClient.SqlParameter("@拆解标志", Is_repairBarcode);
            paraArray[8] = new System.Data.SqlClient.SqlParameter("@拆解返修条码", repairBarcode);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 线首工位数据反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <param name="engineID">发动机号</param>
        /// <param name="palletCode">托盘号</param>
        /// <param name="repairCode">返修标志</param>
        /// <param name="Is_repairBarcode">拆解件标志</param>
        /// <param name="repairBarcode">拆解返修条码</param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert_FirstOpName(string opName, int engineTypeID, string engineType,
            string engineID, int palletCode, int repairCode, int Is_repairBarcode, string repairBarcode)
        {
            // This matches the nine-argument OpName_MIS_MOBY_Insert except that no order number is
            // sent, so each later slot sits one index lower.
            string strSql = "测量数据工位_监控系统_MOBY_线首_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[8];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@产品型号代码", engineTypeID);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@发动机型号", engineType);
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@发动机号", engineID);
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@托盘号", palletCode);
            paraArray[5] = new System.Data.SqlClient.SqlParameter("@返修标志", repairCode);
            paraArray[6] = new System.Data.SqlClient.SqlParameter("@拆解标志", Is_repairBarcode);
            paraArray[7] = new System.Data.SqlClient.SqlParameter("@拆解返修条码", repairBarcode);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位订单号反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="orderForm">订单号</param>
        public static bool OpName_MIS_OrderForm_Insert(string opName, string orderForm)
        {
            // The method sends only the station and the order number and returns the call's
            // success flag.
            string strSql = "测量数据工位_监控系统_订单号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", orderForm);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位操作者反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="opperatorCode">操作者</param>
        public static bool OpName_MIS_Operator_Insert(string opName, string opperatorCode)
        {
            // The operator code goes in as a string, so any leading zeros in it are kept as given.
            string strSql = "AMES_物料拉动_测量数据工位_监控系统_操作者工号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@操作者工号", opperatorCode);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位当前发动机设置
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="engineID">发动机号</param>
        public static bool OpName_MIS_EngineID_Insert(string opName, string engineID)
        {
            // The method sends only the station and the engine number; the procedure decides
            // whether this replaces an earlier value.
            string strSql = "测量数据工位_监控系统_发动机号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@发动机号", engineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位机型数据反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <param name="engineID">发动机号</param>
        /// <returns></returns>
        public static bool OpName_MIS_OrderForm_EngineType_Update(string opName, int engineTypeID, string engineType, string engineID)
        {
            // This updates three values for one station in a single call, so they succeed or fail
            // together as one procedure call.
            string strSql = "测量数据工位_监控系统_订单号_发动机型号_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[4];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@产品型号代码", engineTypeID);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@发动机型号", engineType);
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@发动机号", engineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位机型数据反馈
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="engineType">机型描述</param>
        /// <returns></returns>
        public static bool OpName_MIS_EngineType_Insert(string opName, int engineTypeID, string engineType)
        {
            // This is like OpName_MIS_OrderForm_EngineType_Update without the engine number.
            string strSql = "测量数据工位_监控系统_发动机型号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@产品型号代码", engineTypeID);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@发动机型号", engineType);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 工位当前托盘号
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="palletCode">托盘号</param>
        public static bool OpName_MIS_PalletCode_Insert(string opName, int palletCode)
        {
            // The pallet code is an int here, while the Select methods above read it back as a
            // string.
            string strSql = "测量数据工位_监控系统_托盘号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@托盘号", palletCode);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        ///  工位当前返修信息
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="repairCode">返修标志</param>
        /// <param name="Is_repairBarcode">拆解件标志</param>
        /// <param name="repairBarcode">拆解返修条码</param>
        public static bool OpName_MIS_Repair_Insert(string opName, int repairCode, int Is_repairBarcode, string repairBarcode)
        {
            // The two flags go in as Int parameters and the barcode goes in as NVarChar.
            string strSql = "测量数据工位_监控系统_返修_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[4];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@返修标志", repairCode);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@拆解标志", Is_repairBarcode);
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@拆解返修条码", repairBarcode);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        ///  工位当前装配零件数
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="isSelect">是否选中</param>
        public static bool MesServer_Process_EngineTypeOver(string opName, int isSelect=0)
        {
            // isSelect defaults to 0, so callers that pass only the station send @是否选中 = 0.
            string strSql = "电子看板_装配零件_临时表_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            // An int value makes this parameter Int; the default 0 is sent explicitly rather than
            // left out.
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@是否选中", isSelect);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        ///  线首工位当前装配零件数
        /// </summary>
        /// <param name="opName">工位号</param>
        public static bool MesServer_Process_EngineTypeOver_FirstOpName(string opName)
        {
            // This is the line-start counterpart of MesServer_Process_EngineTypeOver, with one
            // parameter and no selection flag.
            string strSql = "电子看板_装配零件_临时表_线首_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[1];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        ///  线首工位订单号增加
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="partCode">壳体码</param>
        /// <param name="result">验证结果</param>
        public static void MesServer_Process_OrderAdd_FirstOpName(string opName, string partCode, out string result)
        {
            // The method returns nothing itself. If the call fails, result stays "2" and the
            // caller cannot tell that apart from a procedure that also returned "2".
            result = "2";

            string strSql = "SY_测量数据工位_监控系统_订单号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号",  opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@壳体码", partCode);
            // This parameter is created with the preset "2" as its value and then switched to
            // Output, so the procedure overwrites it.
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@验证结果", result);
            paraArray[2].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // This runs only on success; ToString turns a DBNull output into an empty string.
                result = paraArray[2].Value.ToString();
            }
        }

        #endregion

        #region 检查发动机机型是否下线
        /// <summary>
        /// 检查发动机是否已在下线工位
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="opName">工位号</param>
        /// <param name="dt">返回值</param>
        /// <returns></returns>
        public static bool GetEngineTypeByEngineID(string engineID, string opName, out DataTable dt)
        {
            // The first parameter is @EngineID, not the station, so the parameter order here
            // differs from most methods in the class.
            string strSql = "测量数据发动机在线状态_下线工位_是否存在_查询";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@EngineID", engineID);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            // This overload also returns a DataTable through dt; the caller reads the result rows
            // from it, and the bool only reports whether the call ran.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray, out dt);
        }
        #endregion

        #region 跟踪发动机条码状态
        /// <summary>
        /// 跟踪发动机条码状态增加
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <returns></returns>
        public static bool MaterialPush_EngineIDStatus_Insert(string opName)
        {
            // The method sends only the station number; the procedure does all the work.
            string strSql = "测量数据发动机在线状态_跟踪发动机条码状态_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[1];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion

        #region  修改看板零件使用数量（蓝牙工具无扫描枪）
        /// <summary>
        /// 修改看板零件使用数量【蓝牙工具无扫描枪】
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool PartMaterialUseNum_Update(string opName)
        {
            // The method sends only the station number and returns whether the procedure ran.
            string strSql = "物料拉动_电子看板_装配零件_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[1];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion

        #region 机型判断
        /// <summary>
        /// 检查发动机机型是否允许作业
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="IsAllowWork">是否允许工作</param>
        public static bool MesServer_Judge_IsCanWork(string opName, out int IsAllowWork)
        {
            // The preset 0 is both the value sent into the output parameter below and the caller's
            // answer when the call fails.
            IsAllowWork = 0;
            string strSql = "电子看板_装配零件_临时表_判断_是否允许工作";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            // The parameter is built from the int 0, which gives it type Int, and is then made
            // Output so the procedure returns the allow flag.
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@是否允许工作", IsAllowWork);
            paraArray[1].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // For example, a returned 1 gives IsAllowWork 1 and true; a failed call gives 0
                // and false.
                IsAllowWork = Convert.ToInt32(paraArray[1].Value);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 判断发动机机型是否允许作业
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="IsAllowWork">是否允许工作</param>
        public static bool MesServer_Judge_IsCanWorkLineOut(string opName, string OrderForm, string EngineID,out int IsAllowWork)
        {
            // Preset to 0 so a failed call or an empty result reads as not allowed.
            IsAllowWork = 0;
            // This is filled by the call rather than through an output parameter; the result comes
            // back as a row set.
            DataTable dt;
            string strSql = "MES_装配数据_零部件追溯_分线数据_是否扫码完成_查询";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", OrderForm);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@发动机型号", EngineID);
            // The || short-circuits, so Rows.Count is only checked after a successful call. A run
            // that returns no rows is reported as false, the same as a failure.
            if (!DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray, out dt) || dt.Rows.Count == 0)
            {
                return false;
            }
            // The first row must hold an IsOk column.
            IsAllowWork = Convert.ToInt32(dt.Rows[0]["IsOk"]);
            // A true return here means a row was read, not that work is allowed; IsAllowWork
            // carries that answer.
            return true;

        }



        /// <summary>
        /// 判断点击更改件是否清除旧的MES数据
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="OrderForm">订单号</param>
        /// <param name="IsClear">是否删除</param>
        public static bool MesServer_Judge_IsClearOld(string opName, string OrderForm, out int IsClear)
        {
            // The preset 0 is sent as the output parameter's initial value and stays the answer
            // when the call fails.
            IsClear = 0;
            string strSql = "MES_装配数据_零部件追溯_是否清除";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", OrderForm);
            // The parameter is built from the int IsClear, which gives it type Int, before being
            // marked Output.
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@是否删除", IsClear);
            paraArray[2].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // The flag is read back only on success; a NULL output throws in Convert.ToInt32.
                IsClear = Convert.ToInt32(paraArray[2].Value);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断点击更改件是否清除旧的MES数据
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="OrderForm">订单号</param>
        /// <param name="EngineType">发动机型号</param>
        /// <param name="IsMatch">是否已经清除</param>
        public static bool MesServer_Judge_IsMatch(string opName, string OrderForm,string EngineType, out int IsMatch)
        {
            // This follows MesServer_Judge_IsClearOld with an extra engine-type input, so the
            // output moves to slot 3.
            IsMatch = 0;
            string strSql = "MES_装配数据_零部件追溯_是否清除_分线";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[4];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", OrderForm);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@发动机型号", EngineType);
            // The output slot index must match the read below at paraArray[3].
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@是否删除", IsMatch);
            paraArray[3].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // For example, a returned 0 gives IsMatch 0 and true, which differs from a failed
                // call only in the return value.
                IsMatch = Convert.ToInt32(paraArray[3].Value);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 判断是更改件条码还是3C条码
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="barCode">一维码</param>
        /// <param name="barCodeType">条码类型</param>
        public static bool GetBarcodeType(string opName, string barCode, out string barCodeType)
        {
            // The output is sized at 50, like the other output strings; a longer type name comes
            // back truncated.
            barCodeType = "";
            // The procedure receives the scanned code together with the station and returns the
            // type name as text in slot 2.
            string strSql = "条码扫描_判断条码类型";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@条码", barCode);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@条码类型", SqlDbType.NVarChar, 50);
            paraArray[2].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // On success a NULL output becomes an empty string through ToString, the same as
                // the preset.
                barCodeType = paraArray[2].Value.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 工件壳体码修改
        /// <summary>
        /// 工件壳体码修改
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="barCode"></param>
        /// <param name="OrderFrom"></param>
        public static bool WorkNumber_Edit(string opName, string barCode, string OrderFrom)
        {
            // The parameter order is station, housing code, order; the OrderFrom argument feeds
            // @订单号.
            string strSql = "工件壳体码_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@壳体码", barCode);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@订单号", OrderFrom);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion

        #region 间隔号修改
        /// <summary>
        /// 间隔号修改
        /// </summary>
        /// <param name="distanceNumber"></param>
        /// <param name="OrderFrom"></param>
        public static bool distanceNumber_Edit(string distanceNumber, string OrderFrom)
        {
            // This is one of the few calls without a station number; it sends only the interval
            // number and the order.
            string strSql = "生产计划_派工订单_间隔号_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@间隔号", distanceNumber);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@订单号", OrderFrom);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion

        #region 扫描线边库存
        /// <summary>
        /// 扫描线边库存
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="barcode"></param>
        /// <param name="MaterialIsExsit"></param>
        /// <param name="BarCodeIsExsit"></param>
        /// <param name="IsBillOk"></param>
        /// <param name="IsCanUpdateBetch"></param>
        /// <param name="IsScaningMulti"></param>
        /// <param name="IsMultiPC"></param>
        public static bool ReceiveCard_Update(string OpName, string barcode,
            out bool MaterialIsExsit, out bool BarCodeIsExsit, out bool IsBillOk,
            out bool IsCanUpdateBetch, out bool IsScaningMulti, out bool IsMultiPC)
        {
            // These presets are what a failed call returns: four flags true and two false. The
            // same values are also sent as the output parameters' initial values.
            MaterialIsExsit = true;
            BarCodeIsExsit = true;
            IsBillOk = true;
            IsCanUpdateBetch = true;
            IsScaningMulti = false;
            IsMultiPC = false;

            string strSql = "物料拉动_线边库存_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[8];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", OpName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@卡片条码", barcode);
            // A bool value makes this parameter Bit; the six flags follow one pattern, at indexes
            // 2 to 7.
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@物料是否存在", MaterialIsExsit);
            paraArray[2].Direction = ParameterDirection.Output;
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@条码是否存在", BarCodeIsExsit);
            paraArray[3].Direction = ParameterDirection.Output;
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@扫描是否符合订单", IsBillOk);
            paraArray[4].Direction = ParameterDirection.Output;
            paraArray[5] = new System.Data.SqlClient.SqlParameter("@是否可以更新批次", IsCanUpdateBetch);
            paraArray[5].Direction = ParameterDirection.Output;
            paraArray[6] = new System.Data.SqlClient.SqlParameter("@是否重复扫描", IsScaningMulti);
            paraArray[6].Direction = ParameterDirection.Output;
            paraArray[7] = new System.Data.SqlClient.SqlParameter("@是否多箱消耗", IsMultiPC);
            paraArray[7].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // Convert.ToBoolean maps a Bit output of 1 to true and 0 to false, and throws on
                // DBNull.
                MaterialIsExsit = Convert.ToBoolean(paraArray[2].Value);
                BarCodeIsExsit = Convert.ToBoolean(paraArray[3].Value);
                IsBillOk = Convert.ToBoolean(paraArray[4].Value);
                IsCanUpdateBetch = Convert.ToBoolean(paraArray[5].Value);
                IsScaningMulti = Convert.ToBoolean(paraArray[6].Value);
                IsMultiPC = Convert.ToBoolean(paraArray[7].Value);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region  直接判断
        /// <summary>
        /// 判断零件条码是否符合
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="barCode">零件条码</param>
        /// <param name="IsSuccess">返回值</param>
        public static bool PartMaterial_DM_Update(string opName, string barCode, out bool IsSuccess)
        {
            // False is both the failure default and the value first sent into the output
            // parameter.
            IsSuccess = false;
            string strSql = "电子看板_装配零件_临时表_修改_零件条码";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[3];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@条码", barCode);
            // Built from a bool, this parameter is inferred as Bit before being switched to
            // Output.
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@条码是否符合", IsSuccess);
            paraArray[2].Direction = ParameterDirection.Output;

            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // The bool return only says the call ran; IsSuccess says whether the barcode
                // matched.
                IsSuccess = Convert.ToBoolean(paraArray[2].Value);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 保存发动机数据
        /// <summary>
        /// 保存发动机数据
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="m_ConfirmOkGo">放行方式</param>
        public static bool Material_Insert(string opName, int m_ConfirmOkGo)
        {
            // This procedure is also called by SaveLog_Save with the same two parameters, so both
            // methods do the same work.
            string strSql = "MES_装配数据_零部件追溯_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@放行方式", m_ConfirmOkGo);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        /// <summary>
        /// This is the same procedure with only the station parameter, so no release-mode value is
        /// sent from this overload.
        /// </summary>
        public static bool Material_Insert(string opName)
        {
            string strSql = "MES_装配数据_零部件追溯_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[1];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }

        /// <summary>
        /// 保存信号日志
        /// </summary>
        /// <param name="opName">工位号</param>
        public static bool Save_saveLog(string opName, int m_ConfirmOkGo, string orderFrom, string engineCount, string workpieceCount)
        {
            // The m_ConfirmOkGo argument is sent as @是否合格, and the two count strings are sent as
            // text, not numbers.
            string strSql = "MES_日志_保存信号_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[5];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@是否合格", m_ConfirmOkGo);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@订单号", orderFrom);
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@机型编号", engineCount);
            paraArray[4] = new System.Data.SqlClient.SqlParameter("@工件编号", workpieceCount);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion


        #region 质量数据测量位置
        /// <summary>
        /// 工位装配套筒数
        /// </summary>
        /// <param name="opName">工位号</param>
        public static bool MesServer_ShaftPosition_EngineTypeOver(string opName)
        {
            // The method sends only the station number and returns whether the procedure ran.
            string strSql = "电子看板_工位机型_质量数据测量位置_临时表_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[1];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }


        /// <summary>
        /// 统计组号
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="workGroupIndex"></param>
        /// <param name="BoltCode"></param>
        /// <param name="sn_WorkingStepIsOver"></param>
        /// <returns></returns>
        public static bool MesServer_ShaftPosition_Select_FinishResult(string opName, out int workGroupIndex, out string BoltCode, out bool sn_WorkingStepIsOver)
        {
            // On failure the caller sees group 0, an empty code and true for the all-done flag.
            workGroupIndex = 0;
            BoltCode = "";
            sn_WorkingStepIsOver = true;

            string strSql = "电子看板_工位机型_质量数据测量位置_临时表_查询_完成情况";
            // Slot 0 is the input and slots 1 to 3 are outputs read back by index below.
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[4];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@组号", SqlDbType.Int, 4);
            paraArray[1].Direction = ParameterDirection.Output;
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@套筒号", SqlDbType.NVarChar, 50);
            paraArray[2].Direction = ParameterDirection.Output;
            // The all-done flag travels as an Int here and is turned into a bool on read.
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@是否全部完成", SqlDbType.Int, 4);
            paraArray[3].Direction = ParameterDirection.Output;

            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                workGroupIndex = Convert.ToInt32(paraArray[1].Value);
                BoltCode = paraArray[2].Value.ToString();
                // Convert.ToBoolean on the Int output gives true for any nonzero value, so 2 reads
                // as true and 0 as false.
                sn_WorkingStepIsOver = Convert.ToBoolean(paraArray[3].Value);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 工位装配
        /// </summary>
        /// <param name="opName">工位号</param>
        public static bool MesServer_ShaftPosition_Update(string opName, int workGroupIndex, int IsOK, out bool IsFinish)
        {
            // True is what the caller sees if the call fails, the same default as in
            // MesServer_ShaftPosition_Select_FinishResult.
            IsFinish = true;

            string strSql = "电子看板_工位机型_质量数据测量位置_临时表_修改";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[4];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@组号", workGroupIndex);
            paraArray[2] = new System.Data.SqlClient.SqlParameter("@合格标志", IsOK);
            // Unlike the flag outputs built from a value elsewhere, this one is declared as Int
            // with size 4 directly.
            paraArray[3] = new System.Data.SqlClient.SqlParameter("@是否全部完成", SqlDbType.Int, 4);
            paraArray[3].Direction = ParameterDirection.Output;

            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray))
            {
                // For example, a returned 0 gives IsFinish false and a return of true, meaning
                // more groups remain by the procedure's count.
                IsFinish = Convert.ToBoolean(paraArray[3].Value);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        #region 开放式工位模式
        /// <summary>
        /// 动态WEB_消息通信(MES反馈消息)
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="notice">提示</param>
        public static bool Web_Notice_Insert(string opName, string notice)
        {
            // The notice text is passed unchanged as @Notice for the given station.
            string strSql = "MES界面显示_弹窗消息_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@Notice", notice);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }


        /// <summary>
        /// 保存发动机数据（普通版）
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="m_ConfirmOkGo">合格标志</param>
        public static bool SaveLog_Save(string opName, int m_ConfirmOkGo)
        {
            // The procedure and parameters here are identical to the two-argument Material_Insert,
            // so the two methods are interchangeable.
            string strSql = "MES_装配数据_零部件追溯_增加";
            System.Data.SqlClient.SqlParameter[] paraArray = new System.Data.SqlClient.SqlParameter[2];
            paraArray[0] = new System.Data.SqlClient.SqlParameter("@工位号", opName);
            paraArray[1] = new System.Data.SqlClient.SqlParameter("@放行方式", m_ConfirmOkGo);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSql, ref paraArray);
        }
        #endregion 


        /// <summary>
        /// SQL Server将数据表中的数据“写入”主追溯表
        /// </summary>
        /// <param name="dt">该数据表必须包括“追踪代码”字段），传入参数</param>
        /// <returns></returns>
        public static bool VerifyAssemblyPartTableInsert_OnlySqlServer(DataTable dt)
        {
            // The table is handed on unchanged, and this method returns that call's result
            // directly.
            return VerifyAssemblyPartTableInsert_SqlServer(dt);
        }

        /// <summary>
        /// [需要MES主程序中的方法配合]
        /// SQL Server中计算“装配零部件索引表”的最后一条记录，并返回给业务SERVER引擎。
        /// </summary>
        /// <param name="traceID">“装配零部件索引表”的序号字段，传出参数</param>
        /// <returns></returns>
        public static bool AssemblyPartIndexTableInsert_OnlySqlServer(out long traceID)
        {
            // traceID stays 0 when the insert fails to report a new id.
            traceID = 0;
            // This builds SQL text rather than a procedure name, because ExecuteNonQuery_newID
            // runs a statement and not a stored procedure.
            string strInsertSql = GetSqlStringAssemblyPartIndexTable();
            // The new id comes back through the out argument, and the bool reports whether the
            // statement ran.
            return DataLinkMesWork.DataAccess.ExecuteNonQuery_newID(strInsertSql, out traceID);
        }
    }
}
