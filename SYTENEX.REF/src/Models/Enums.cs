namespace SYTENEX.REF.Models
{
    // The numbers are the ids of the reference rows in the lookup tables of the same name
    // (RootType, RootState, HeatState, ...): the code casts them and compares them with the ...Id columns.

    // RootTypeId 2 = ladle, 3 = tundish (RootDAL.cs, SequenceDAL.2.cs).
    public enum RootTypeEnum
    {
        Roll = 1,
        Ladle = 2,
        Tundish = 3,
    }

    // Ladle states 2xx (204 in RootDAL.cs and LadleAmepaRule.cs), tundish states 3xx (301-303 in TundishDAL.2.cs).
    public enum RootStateEnum
    {
        OutOfService = 201,
        OOSDrain = 202,
        OOSSlagLine = 203,
        ReturnToServiceNow = 204,
        OOSComplete = 205,
        OOSCompleteComplete = 206,
        OOSOther = 207,
        OOSAtVendor = 301,
        InService = 302,
        OOSReturnedMaintenance = 303,
    }

    // 4, 5, 6 = Casting, Closed, Cycling (HeatDAL.cs, HeatDAL.2.cs).
    public enum HeatStateEnum
    {
        Scheduled = 1,
        EafStart = 2,
        InLadle = 3,
        Casting = 4,
        Closed = 5,
        Cycling = 6,
        Accepted = 7,
        Tapped = 8,
        Complete = 9,
        InPlant = 10,
        LD4 = 11,
        INCAS = 12,
        CAS2COMPLETE = 13,
    }

    public enum HeatEventTypeEnum
    {
        Unknown = 1,
        Schedule = 2,
        Update = 3,
        Delete = 4,
        EAFStart = 5,
        AssignedLadle = 6,
        Moved = 7,
        Reladle = 8,
        LadleOpen = 9,
        LadleOpenType = 10,
        LadleClose = 11,
        Finished = 12,
        Dump = 13,
        DrainHeat = 14,
        DrainLadle = 15,
        LanceMinutes = 16,
        StirMinutes1 = 17,
        StirMinutes2 = 18,
        StirPerformance = 19,
    }

    public enum RootEventTypeEnum
    {
        ChangeState = 1,
        ChangeStatus = 2,
        Move = 3,
        AssignHeat = 4,
        ScheduleHeat = 5,
        Reladle = 6,
        LadleOpen = 7,
        Dump = 8,
        Bump = 9,
        AddTGI = 10,
        UpdateTask = 11,
        Refurbish = 12,
        RefurbishReceived = 13,
        UndoRefurbishmentRequest = 14,
        ReceiveTundishFromVendor = 15,
        TundishToMaintenance = 16,
        TundishToRefurbish = 17,
        TundishBackToService = 18,
        TundishLiningInstalled = 19,
        TundishReset = 20,
        PermanentLiningInstalled = 21,
        HistoricRefurbishment = 22,
        RefurbishRequested = 23,
        SequenceMarkedUnused = 24,
        SequenceUnusedUndone = 25,
    }

    // 2 = service location (HeatDAL.cs), 6 = tundish car; Helpers.2.cs names 2, 3, 4, 7 in its L-names.
    public enum LocationTypeEnum
    {
        LadleTD = 1,
        BuildStand = 2,
        Queue = 3,
        OutOfService = 4,
        Strip = 5,
        TundishCar = 6,
        TundishReturnedQueue = 7,
    }

    // 3 = the location the tundish is in use at (TundishDAL.2.cs, vTundishLocation).
    public enum LocationStateEnum
    {
        Available = 1,
        Reserved = 2,
        InUse = 3,
    }

    public enum MetricStateEnum
    {
        Normal = 1,
        Warning = 2,
        Alarm = 3,
    }

    // MetricTypeId of the task metrics the code writes.
    public enum MetricsEnum
    {
        DeskullType = 1,
    }

    public enum PartEventTypeEnum
    {
        ChangeState = 1,
    }

    // V1 FreeOpen values "Free", "Slow", anything else casted (LadleDAL.2.cs).
    public enum LadleOpenTypeEnum
    {
        Free = 1,
        Slow = 2,
        Casted = 3,
    }
}
