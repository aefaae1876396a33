using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DataLinkMesWork;
using SqlServerStandIn;
using Xunit;

namespace bizFacade.Tests
{
    public sealed class StandInFixture : IDisposable
    {
        public readonly StandIn Server = new StandIn();

        public void Dispose() => Server.Stop();
    }

    /// <summary>
    /// Tests of BaseDataSystemMES, one for each group of related methods, through DataAccess and SqlClient against the SQL Server stand-in;
    /// DataAccess.ConnectionString is one static setting, so the tests of this class run one at a time.
    /// </summary>
    public class BaseDataSystemMESTests : IClassFixture<StandInFixture>
    {
        readonly StandIn Server;

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the connection string that the
        /// unreachable-database test points elsewhere.
        /// </summary>
        public BaseDataSystemMESTests(StandInFixture fixture)
        {
            Server = fixture.Server;
            DataAccess.ConnectionString = "Data Source=127.0.0.1," + Server.Port + ";User ID=mes;Password=mes";
        }

        /// <summary>
        /// Compares only the last requests.Length lines, in order, because the shared log also
        /// holds earlier tests' requests; with fewer lines logged than expected, Skip gets a
        /// negative count, returns the whole log, and the lengths differ.
        /// </summary>
        void AssertReceived(params string[] requests)
        {
            Assert.Equal(requests, Server.Requests.Skip(Server.Requests.Count - requests.Length));
        }

        /// <summary>
        /// Two string columns named like two of the trace columns; each trace code gets the engine
        /// number "E" plus the code, so T1 gives the row (T1, ET1).
        /// </summary>
        static DataTable TraceTable(params string[] traceCodes)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("追踪代码");
            dt.Columns.Add("发动机号");
            foreach (string traceCode in traceCodes) dt.Rows.Add(traceCode, "E" + traceCode);
            return dt;
        }

        [Fact]
        public void ReadsTheStationStateThatWasReported()
        {
            Assert.True(BaseDataSystemMES.OpName_MIS_MOBY_Insert("OP01", "ORD1", 7, "4G20", "E100", 5, 0, 1, "R9"));

            Assert.True(BaseDataSystemMES.OpName_MIS_Moby_Select("OP01", out string orderForm, out int engineTypeID, out string engineType,
                out string engineID, out string palletCode, out int isRepair, out string repairCode));
            // palletCode comes back as the string "5" though 5 was sent as a number, and isRepair
            // is 1 because the select asks for @拆解标志, not @返修标志, which was 0.
            Assert.Equal(("ORD1", 7, "4G20", "E100", "5", 1, "R9"), (orderForm, engineTypeID, engineType, engineID, palletCode, isRepair, repairCode));
            Assert.True(BaseDataSystemMES.OrderFormByOpName_Select("OP01", out orderForm, out engineTypeID, out engineType,
                out engineID, out palletCode, out isRepair, out repairCode));
            Assert.Equal(("ORD1", 7, "4G20", "E100", "5", 1, "R9"), (orderForm, engineTypeID, engineType, engineID, palletCode, isRepair, repairCode));
            // Only the two select requests are checked; the insert's line is not among the last
            // two.
            AssertReceived(
                "测量数据工位_监控系统_MOBY_查询 @工位号=OP01, @订单号 OUTPUT, @产品型号代码 OUTPUT, @发动机型号 OUTPUT, @发动机号 OUTPUT, @托盘号 OUTPUT, @拆解标志 OUTPUT, @拆解返修条码 OUTPUT",
                "测量数据工位_获得订单_查询 @工位号=OP01, @订单号 OUTPUT, @产品型号代码 OUTPUT, @发动机型号 OUTPUT, @发动机号 OUTPUT, @托盘号 OUTPUT, @拆解标志 OUTPUT, @拆解返修条码 OUTPUT");
        }

        [Fact]
        public void ReportsTheStationStateWholeAndInParts()
        {
            Assert.True(BaseDataSystemMES.OpName_MIS_MOBY_Insert("OP02", "ORD2", 8, "4G21", "E200", 6, 1, 0, "R1"));
            Assert.True(BaseDataSystemMES.OpName_MIS_MOBY_Insert_FirstOpName("OP02", 9, "4G22", "E201", 7, 0, 1, "R2"));
            Assert.True(BaseDataSystemMES.OpName_MIS_OrderForm_Insert("OP02", "ORD3"));
            Assert.True(BaseDataSystemMES.OpName_MIS_Operator_Insert("OP02", "W007"));
            Assert.True(BaseDataSystemMES.OpName_MIS_EngineID_Insert("OP02", "E202"));
            Assert.True(BaseDataSystemMES.OpName_MIS_OrderForm_EngineType_Update("OP02", 10, "4G23", "E203"));
            Assert.True(BaseDataSystemMES.OpName_MIS_EngineType_Insert("OP02", 11, "4G24"));
            Assert.True(BaseDataSystemMES.OpName_MIS_PalletCode_Insert("OP02", 8));
            Assert.True(BaseDataSystemMES.OpName_MIS_Repair_Insert("OP02", 1, 1, "R3"));

            // Each call must send exactly one request with its parameters in this order; the
            // _FirstOpName call sends no 订单号.
            AssertReceived(
                "测量数据工位_监控系统_MOBY_增加 @工位号=OP02, @订单号=ORD2, @产品型号代码=8, @发动机型号=4G21, @发动机号=E200, @托盘号=6, @返修标志=1, @拆解标志=0, @拆解返修条码=R1",
                "测量数据工位_监控系统_MOBY_线首_增加 @工位号=OP02, @产品型号代码=9, @发动机型号=4G22, @发动机号=E201, @托盘号=7, @返修标志=0, @拆解标志=1, @拆解返修条码=R2",
                "测量数据工位_监控系统_订单号_增加 @工位号=OP02, @订单号=ORD3",
                "AMES_物料拉动_测量数据工位_监控系统_操作者工号_增加 @工位号=OP02, @操作者工号=W007",
                "测量数据工位_监控系统_发动机号_增加 @工位号=OP02, @发动机号=E202",
                "测量数据工位_监控系统_订单号_发动机型号_修改 @工位号=OP02, @产品型号代码=10, @发动机型号=4G23, @发动机号=E203",
                "测量数据工位_监控系统_发动机型号_增加 @工位号=OP02, @产品型号代码=11, @发动机型号=4G24",
                "测量数据工位_监控系统_托盘号_增加 @工位号=OP02, @托盘号=8",
                "测量数据工位_监控系统_返修_增加 @工位号=OP02, @返修标志=1, @拆解标志=1, @拆解返修条码=R3");
        }

        [Fact]
        public void WritesOneNamedMobyVariable()
        {
            Assert.True(BaseDataSystemMES.OpName_MIS_MOBY_Insert("OP03", "扭矩", "1"));

            // EndsWith checks only the tail of the line, so whatever precedes the procedure name
            // is not fixed; this three-string overload goes to a different procedure from the
            // nine-argument one.
            Assert.EndsWith("工位状态监控MOBY_增加 @工位号=OP03, @变量类型=扭矩, @变量值=1", Server.Requests.Last());
        }

        [Fact]
        public void LoadsTheAssemblyParts()
        {
            Assert.True(BaseDataSystemMES.MesServer_Process_EngineTypeOver("OP04", 1));
            Assert.True(BaseDataSystemMES.MesServer_Process_EngineTypeOver_FirstOpName("OP04"));

            AssertReceived("电子看板_装配零件_临时表_增加 @工位号=OP04, @是否选中=1", "电子看板_装配零件_临时表_线首_增加 @工位号=OP04");
        }

        [Fact]
        public void StartsAnOrderFromAHousingCode()
        {
            Server.Station("OP05")["验证结果"] = "1";

            BaseDataSystemMES.MesServer_Process_OrderAdd_FirstOpName("OP05", "K123", out string result);

            Assert.Equal("1", result);
            AssertReceived("SY_测量数据工位_监控系统_订单号_增加 @工位号=OP05, @壳体码=K123, @验证结果 OUTPUT");
        }

        [Fact]
        public void ChecksTheEngineAtTheLineOffStation()
        {
            Server.Station("OP06")["发动机号"] = "E600";

            // Before the call the record holds only 发动机号, so the one returned row has that single
            // column; the call's inputs are stored only afterwards.
            Assert.True(BaseDataSystemMES.GetEngineTypeByEngineID("E600", "OP06", out DataTable dt));

            Assert.Equal("E600", Assert.Single(dt.Rows.Cast<DataRow>())["发动机号"]);
            AssertReceived("测量数据发动机在线状态_下线工位_是否存在_查询 @EngineID=E600, @工位号=OP06");
        }

        [Fact]
        public void TracksTheEngineBarcodeStatus()
        {
            Assert.True(BaseDataSystemMES.MaterialPush_EngineIDStatus_Insert("OP07"));

            AssertReceived("测量数据发动机在线状态_跟踪发动机条码状态_增加 @工位号=OP07");
        }

        [Fact]
        public void CountsKanbanPartsUsed()
        {
            Assert.True(BaseDataSystemMES.PartMaterialUseNum_Update("OP08"));

            AssertReceived("物料拉动_电子看板_装配零件_修改 @工位号=OP08");
        }

        [Fact]
        public void JudgesWhetherTheStationMayWork()
        {
            // 是否允许工作 answers the first call's output; IsOk is there for the second call, whose
            // request has no output parameter and so can only draw its 1 from the returned row.
            Server.Station("OP09")["是否允许工作"] = 1;
            Server.Station("OP09")["IsOk"] = 1;

            Assert.True(BaseDataSystemMES.MesServer_Judge_IsCanWork("OP09", out int isAllowWork));
            Assert.Equal(1, isAllowWork);
            Assert.True(BaseDataSystemMES.MesServer_Judge_IsCanWorkLineOut("OP09", "ORD9", "E900", out isAllowWork));
            Assert.Equal(1, isAllowWork);
            AssertReceived(
                "电子看板_装配零件_临时表_判断_是否允许工作 @工位号=OP09, @是否允许工作 OUTPUT",
                "MES_装配数据_零部件追溯_分线数据_是否扫码完成_查询 @工位号=OP09, @订单号=ORD9, @发动机型号=E900");

            // A station with no record yet: the procedure returns no row.
            Assert.False(BaseDataSystemMES.MesServer_Judge_IsCanWorkLineOut("OP09B", "ORD9", "E901", out isAllowWork));
            // No record means no row, so the call fails and isAllowWork stays 0.
            Assert.Equal(0, isAllowWork);
        }

        [Fact]
        public void JudgesWhetherAChangedPartClearsOldData()
        {
            // One stored 是否删除 answers the output of both procedures.
            Server.Station("OP10")["是否删除"] = 1;

            Assert.True(BaseDataSystemMES.MesServer_Judge_IsClearOld("OP10", "ORD10", out int isClear));
            Assert.Equal(1, isClear);
            Assert.True(BaseDataSystemMES.MesServer_Judge_IsMatch("OP10", "ORD10", "4G20", out int isMatch));
            Assert.Equal(1, isMatch);
            AssertReceived(
                "MES_装配数据_零部件追溯_是否清除 @工位号=OP10, @订单号=ORD10, @是否删除 OUTPUT",
                "MES_装配数据_零部件追溯_是否清除_分线 @工位号=OP10, @订单号=ORD10, @发动机型号=4G20, @是否删除 OUTPUT");
        }

        [Fact]
        public void TellsTheBarcodeType()
        {
            Server.Station("OP11")["条码类型"] = "更改件";

            Assert.True(BaseDataSystemMES.GetBarcodeType("OP11", "3C0001", out string barCodeType));

            Assert.Equal("更改件", barCodeType);
            AssertReceived("条码扫描_判断条码类型 @工位号=OP11, @条码=3C0001, @条码类型 OUTPUT");
        }

        [Fact]
        public void ChangesAnOrdersHousingCodeAndIntervalNumber()
        {
            // Neither call's return value is checked, only the request lines.
            BaseDataSystemMES.WorkNumber_Edit("OP12", "K456", "ORD12");
            BaseDataSystemMES.distanceNumber_Edit("3", "ORD12");

            AssertReceived("工件壳体码_修改 @工位号=OP12, @壳体码=K456, @订单号=ORD12", "生产计划_派工订单_间隔号_修改 @间隔号=3, @订单号=ORD12");
        }

        [Fact]
        public void ScansALineSideStockCard()
        {
            Dictionary<string, object> station = Server.Station("OP13");
            // Mixed true and false values make each out argument prove that it reads its own
            // output parameter.
            station["物料是否存在"] = false;
            station["条码是否存在"] = true;
            station["扫描是否符合订单"] = false;
            station["是否可以更新批次"] = true;
            station["是否重复扫描"] = true;
            station["是否多箱消耗"] = false;

            Assert.True(BaseDataSystemMES.ReceiveCard_Update("OP13", "C001", out bool materialIsExsit, out bool barCodeIsExsit,
                out bool isBillOk, out bool isCanUpdateBetch, out bool isScaningMulti, out bool isMultiPC));

            Assert.Equal((false, true, false, true, true, false), (materialIsExsit, barCodeIsExsit, isBillOk, isCanUpdateBetch, isScaningMulti, isMultiPC));
            AssertReceived("物料拉动_线边库存_修改 @工位号=OP13, @卡片条码=C001, @物料是否存在 OUTPUT, @条码是否存在 OUTPUT, @扫描是否符合订单 OUTPUT, @是否可以更新批次 OUTPUT, @是否重复扫描 OUTPUT, @是否多箱消耗 OUTPUT");
        }

        [Fact]
        public void ChecksAPartBarcode()
        {
            Server.Station("OP14")["条码是否符合"] = true;

            Assert.True(BaseDataSystemMES.PartMaterial_DM_Update("OP14", "P001", out bool isSuccess));

            Assert.True(isSuccess);
            AssertReceived("电子看板_装配零件_临时表_修改_零件条码 @工位号=OP14, @条码=P001, @条码是否符合 OUTPUT");
        }

        [Fact]
        public void SavesTheAssemblyDataAndTheSaveSignalLog()
        {
            // The one-argument Material_Insert omits @放行方式, and SaveLog_Save calls the same
            // procedure with @放行方式=2.
            Assert.True(BaseDataSystemMES.Material_Insert("OP15", 1));
            Assert.True(BaseDataSystemMES.Material_Insert("OP15"));
            Assert.True(BaseDataSystemMES.SaveLog_Save("OP15", 2));
            Assert.True(BaseDataSystemMES.Save_saveLog("OP15", 1, "ORD15", "4", "12"));

            AssertReceived(
                "MES_装配数据_零部件追溯_增加 @工位号=OP15, @放行方式=1",
                "MES_装配数据_零部件追溯_增加 @工位号=OP15",
                "MES_装配数据_零部件追溯_增加 @工位号=OP15, @放行方式=2",
                "MES_日志_保存信号_增加 @工位号=OP15, @是否合格=1, @订单号=ORD15, @机型编号=4, @工件编号=12");
        }

        [Fact]
        public void LoadsReadsAndRecordsQualityMeasurementPositions()
        {
            // station is the live record, so changing 是否全部完成 between calls changes what the next
            // output gets: 0 gives isOver false, then 1 gives isFinish true.
            Dictionary<string, object> station = Server.Station("OP16");
            station["组号"] = 2;
            station["套筒号"] = "S1";
            station["是否全部完成"] = 0;

            Assert.True(BaseDataSystemMES.MesServer_ShaftPosition_EngineTypeOver("OP16"));
            Assert.True(BaseDataSystemMES.MesServer_ShaftPosition_Select_FinishResult("OP16", out int workGroupIndex, out string boltCode, out bool isOver));
            Assert.Equal((2, "S1", false), (workGroupIndex, boltCode, isOver));
            station["是否全部完成"] = 1;
            Assert.True(BaseDataSystemMES.MesServer_ShaftPosition_Update("OP16", 3, 1, out bool isFinish));
            Assert.True(isFinish);
            AssertReceived(
                "电子看板_工位机型_质量数据测量位置_临时表_增加 @工位号=OP16",
                "电子看板_工位机型_质量数据测量位置_临时表_查询_完成情况 @工位号=OP16, @组号 OUTPUT, @套筒号 OUTPUT, @是否全部完成 OUTPUT",
                "电子看板_工位机型_质量数据测量位置_临时表_修改 @工位号=OP16, @组号=3, @合格标志=1, @是否全部完成 OUTPUT");
        }

        [Fact]
        public void SendsAPopUpMessage()
        {
            Assert.True(BaseDataSystemMES.Web_Notice_Insert("OP17", "请换型"));

            AssertReceived("MES界面显示_弹窗消息_增加 @工位号=OP17, @Notice=请换型");
        }

        [Fact]
        public void WritesTheTableRowsIntoTheMainTraceTable()
        {
            Assert.True(BaseDataSystemMES.VerifyAssemblyPartTableInsert_OnlySqlServer(TraceTable("T1", "T2")));

            Assert.Equal(new[] { ("T1", "ET1"), ("T2", "ET2") }, Server.Tables["主追溯表"].Select(r => ((string)r["追踪代码"], (string)r["发动机号"])));
        }

        [Fact]
        public void TakesTheNextIndexNumber()
        {
            Assert.True(BaseDataSystemMES.AssemblyPartIndexTableInsert_OnlySqlServer(out long first));
            Assert.True(BaseDataSystemMES.AssemblyPartIndexTableInsert_OnlySqlServer(out long second));

            Assert.Equal((1, 2), (first, second));
            AssertReceived("insert into 装配零部件索引表 default values;select SCOPE_IDENTITY()");
        }

        [Fact]
        public void UnreachableDatabase_CallsReturnFalseAndKeepTheirPresets()
        {
            // Opening and stopping a listener yields a local port with nothing listening; Connect
            // Timeout=1 keeps each failed attempt short.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            DataAccess.ConnectionString = "Data Source=127.0.0.1," + port + ";User ID=mes;Password=mes;Connect Timeout=1";

            Assert.False(BaseDataSystemMES.OpName_MIS_Moby_Select("OP20", out string orderForm, out int engineTypeID, out string engineType,
                out string engineID, out string palletCode, out int isRepair, out string repairCode));
            // Failed calls leave their out values at what the methods set before calling the
            // database: empty strings and 0 here, (true, true, true, true, false, false) for the
            // card scan below, and 0 for the index number.
            Assert.Equal(("", 0, "", "", "", 0, ""), (orderForm, engineTypeID, engineType, engineID, palletCode, isRepair, repairCode));
            Assert.False(BaseDataSystemMES.ReceiveCard_Update("OP20", "C002", out bool materialIsExsit, out bool barCodeIsExsit,
                out bool isBillOk, out bool isCanUpdateBetch, out bool isScaningMulti, out bool isMultiPC));
            Assert.Equal((true, true, true, true, false, false), (materialIsExsit, barCodeIsExsit, isBillOk, isCanUpdateBetch, isScaningMulti, isMultiPC));
            Assert.False(BaseDataSystemMES.MesServer_Judge_IsCanWorkLineOut("OP20", "ORD20", "E2000", out int isAllowWork));
            Assert.Equal(0, isAllowWork);
            Assert.False(BaseDataSystemMES.AssemblyPartIndexTableInsert_OnlySqlServer(out long traceID));
            Assert.Equal(0, traceID);
            // The first row's insert already fails, so the copy returns false.
            Assert.False(BaseDataSystemMES.VerifyAssemblyPartTableInsert_OnlySqlServer(TraceTable("T3")));
        }
    }
}
