/*
 * Reads the device's program memory (RAM) and storage memory and the CPU load through coredll, for
 * the memory monitor forms. MemoryStatusInformationUpdate refreshes the twelve figures; the program
 * and storage percents are each part's share of the two together, the used and free percents are
 * shares of their own part. GetCPUUsage gives the busy share of the time since its last call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace CalnoRix
{
    public class SmartMemory : Component
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUS
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct STORE_INFORMATION
        {
            public uint dwStoreSize;
            public uint dwFreeSize;
        }

        [DllImport("coredll.dll")]
        private static extern void GlobalMemoryStatus(ref MEMORYSTATUS lpBuffer);

        [DllImport("coredll.dll")]
        private static extern bool GetStoreInformation(ref STORE_INFORMATION lpsi);

        [DllImport("coredll.dll")]
        private static extern uint GetIdleTime();

        [DllImport("coredll.dll")]
        private static extern uint GetTickCount();

        private uint lastIdleTime;
        private uint lastTickCount;

        public SmartMemory()
        {
            lastIdleTime = GetIdleTime();
            lastTickCount = GetTickCount();
        }

        public SmartMemory(IContainer container) : this()
        {
            container.Add(this);
        }

        public uint ProgramMemorySize { get; private set; }
        public uint UseProgramMemorySize { get; private set; }
        public uint FreeProgramMemorySize { get; private set; }
        public uint StorageMemorySize { get; private set; }
        public uint UseStorageMemorySize { get; private set; }
        public uint FreeStorageMemorySize { get; private set; }

        public double ProgramMemoryPercent { get; private set; }
        public double UseProgramMemoryPercent { get; private set; }
        public double FreeProgramMemoryPercent { get; private set; }
        public double StorageMemoryPercent { get; private set; }
        public double UseStorageMemoryPercent { get; private set; }
        public double FreeStorageMemoryPercent { get; private set; }

        public void MemoryStatusInformationUpdate()
        {
            MEMORYSTATUS memory = new MEMORYSTATUS();
            memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUS));
            GlobalMemoryStatus(ref memory);
            STORE_INFORMATION store = new STORE_INFORMATION();
            GetStoreInformation(ref store);

            ProgramMemorySize = memory.dwTotalPhys;
            FreeProgramMemorySize = memory.dwAvailPhys;
            UseProgramMemorySize = memory.dwTotalPhys - memory.dwAvailPhys;
            StorageMemorySize = store.dwStoreSize;
            FreeStorageMemorySize = store.dwFreeSize;
            UseStorageMemorySize = store.dwStoreSize - store.dwFreeSize;

            double total = (double)ProgramMemorySize + StorageMemorySize;
            ProgramMemoryPercent = Percent(ProgramMemorySize, total);
            StorageMemoryPercent = Percent(StorageMemorySize, total);
            UseProgramMemoryPercent = Percent(UseProgramMemorySize, ProgramMemorySize);
            FreeProgramMemoryPercent = Percent(FreeProgramMemorySize, ProgramMemorySize);
            UseStorageMemoryPercent = Percent(UseStorageMemorySize, StorageMemorySize);
            FreeStorageMemoryPercent = Percent(FreeStorageMemorySize, StorageMemorySize);
        }

        private static double Percent(double part, double whole)
        {
            return whole == 0 ? 0 : part * 100.0 / whole;
        }

        public int GetCPUUsage()
        {
            uint idleTime = GetIdleTime();
            uint tickCount = GetTickCount();
            uint elapsed = tickCount - lastTickCount;
            uint idle = idleTime - lastIdleTime;
            lastIdleTime = idleTime;
            lastTickCount = tickCount;
            if (elapsed == 0)
                return 0;
            return 100 - (int)Math.Min(100, idle * 100L / elapsed);
        }

        /// <summary>
        /// Called by the monitor form when the user ends the monitoring: the component is released.
        /// </summary>
        public void MemoryStatusInfomationClose_Internel()
        {
            Dispose();
        }
    }
}
