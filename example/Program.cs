/*
 * Runs one pass of station OP10's calls in a fixed order: report its state, read it back, ask
 * whether it may work, save the engine data and take an index number, printing each call's success
 * flag.
 */
using System;
using bizFacade;
using DataLinkMesWork;

// One cycle of station OP10 against the MES database whose connection string is the first argument.
DataAccess.ConnectionString = args[0];

bool ok = BaseDataSystemMES.OpName_MIS_MOBY_Insert("OP10", "ORD-0001", 7, "4G20", "E0001", 5, 0, 0, "");
Console.WriteLine("reported state: " + ok);

ok = BaseDataSystemMES.OpName_MIS_Moby_Select("OP10", out string orderForm, out int engineTypeID, out string engineType,
    out string engineID, out string palletCode, out int isRepair, out string repairCode);
Console.WriteLine($"read back: {ok}, order {orderForm}, model code {engineTypeID}, model {engineType}, engine {engineID}, pallet {palletCode}, teardown {isRepair} {repairCode}");

ok = BaseDataSystemMES.MesServer_Judge_IsCanWork("OP10", out int isAllowWork);
Console.WriteLine("may work: " + ok + ", allowed " + isAllowWork);

ok = BaseDataSystemMES.Material_Insert("OP10", 1);
Console.WriteLine("saved engine data: " + ok);

// traceID stays 0 when the call fails, as the tests' unreachable-database case shows.
ok = BaseDataSystemMES.AssemblyPartIndexTableInsert_OnlySqlServer(out long traceID);
Console.WriteLine("index number: " + ok + ", " + traceID);
