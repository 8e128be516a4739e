/*
 * The result types of LicenseChecker. Each control names the results in its own words; every name
 * that means "the driver accepted the licence" is 3, the value ExtractComponents returns on success
 * (SmartTimer compares it as (int)3). UpGrade and the other refusals are 1, the values a control
 * holds before the check or when the check throws are 2, and no name is 0, so a default never passes.
 */
namespace LicenseGuard
{
    internal partial class LicenseChecker
    {
        public enum ExtractResult
        {
            UpGrade = 1, DotNETMobile = UpGrade, Unlicensed = UpGrade,

            NotDefined = 2, NO_CONSTRUCTOR = NotDefined, VERSION_2 = NotDefined, EPlayStop = NotDefined,
            Failed = NotDefined, PocketPC = NotDefined, Desktop = NotDefined, __CALNORIX_VERSION_POCKETPC__ = NotDefined,

            No_UpGrade = 3, Valid = No_UpGrade, Smart = No_UpGrade, Success = No_UpGrade, Licensed = No_UpGrade,
            EVC4 = No_UpGrade, Device = No_UpGrade, __CALNORIX_VERSION_CF__ = No_UpGrade, Brig = No_UpGrade,
            WindowsCE = No_UpGrade, CALNORIX = No_UpGrade, VERSION_3 = No_UpGrade, EPlayReady = No_UpGrade,
            Extracted = No_UpGrade,
        }

        /// <summary>
        /// What GetDriverState reads from the driver. A device id cast to it gives Device1 for 1.
        /// Keep and __CALNORIX_CF_PDA__ are the state of a field device, which is not in development.
        /// </summary>
        public enum ProbeResult
        {
            Runtime = 0,
            Development = 1,
            NoDevelopment = 2,
            Device1 = 1,
            Keep = NoDevelopment,
            __CALNORIX_CF_PDA__ = NoDevelopment,
        }
    }
}
