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
        public uint FreeProgramMemorySize { get; private set; }
        public uint StorageMemorySize { get; private set; }
        public uint FreeStorageMemorySize { get; private set; }
        public uint UseProgramMemorySize => ProgramMemorySize - FreeProgramMemorySize;
        public uint UseStorageMemorySize => StorageMemorySize - FreeStorageMemorySize;

        public double ProgramMemoryPercent => Percent(ProgramMemorySize, (double)ProgramMemorySize + StorageMemorySize);
        public double StorageMemoryPercent => Percent(StorageMemorySize, (double)ProgramMemorySize + StorageMemorySize);
        public double UseProgramMemoryPercent => Percent(UseProgramMemorySize, ProgramMemorySize);
        public double FreeProgramMemoryPercent => Percent(FreeProgramMemorySize, ProgramMemorySize);
        public double UseStorageMemoryPercent => Percent(UseStorageMemorySize, StorageMemorySize);
        public double FreeStorageMemoryPercent => Percent(FreeStorageMemorySize, StorageMemorySize);

        /// <summary>
        /// Reads the totals and free sizes; the used sizes and the percents follow from them.
        /// </summary>
        public void MemoryStatusInformationUpdate()
        {
            MEMORYSTATUS memory = new MEMORYSTATUS();
            memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUS));
            GlobalMemoryStatus(ref memory);
            STORE_INFORMATION store = new STORE_INFORMATION();
            GetStoreInformation(ref store);

            ProgramMemorySize = memory.dwTotalPhys;
            FreeProgramMemorySize = memory.dwAvailPhys;
            StorageMemorySize = store.dwStoreSize;
            FreeStorageMemorySize = store.dwFreeSize;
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
