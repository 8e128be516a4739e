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
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        // The 64-bit calls: the 32-bit GlobalMemoryStatus and GetStoreInformation clamp past 4 GB.
        [DllImport("coredll.dll")]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);

        [DllImport("coredll.dll")]
        private static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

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

        public ulong ProgramMemorySize { get; private set; }
        public ulong FreeProgramMemorySize { get; private set; }
        public ulong StorageMemorySize { get; private set; }
        public ulong FreeStorageMemorySize { get; private set; }
        public ulong UseProgramMemorySize => ProgramMemorySize - FreeProgramMemorySize;
        public ulong UseStorageMemorySize => StorageMemorySize - FreeStorageMemorySize;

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
            MEMORYSTATUSEX memory = new MEMORYSTATUSEX();
            memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            GlobalMemoryStatusEx(ref memory);
            ulong storeSize, freeSize, totalFree;
            GetDiskFreeSpaceEx("\\", out freeSize, out storeSize, out totalFree);

            ProgramMemorySize = memory.ullTotalPhys;
            FreeProgramMemorySize = memory.ullAvailPhys;
            StorageMemorySize = storeSize;
            FreeStorageMemorySize = freeSize;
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
