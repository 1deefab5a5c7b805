/*
 * Decides whether newly fetched datastore or host summaries differ from the cached ones. Both
 * methods keep no state and return true at the first difference they find. Fields that are not
 * compared never count as a change.
 */
using System;
using Vmomi;

namespace torveTia
{
    public static class DiffUtil
    {
        /// <summary>
        /// Datastores are matched by Name, so their order in either array doesn't matter. The
        /// result is true if old is null and new isn't, and false whenever new is null, including
        /// when both are null. Otherwise it is true if an old name is missing from new, a matched
        /// pair differs in Capacity or FreeSpace, or a new name is missing from old. Example: old
        /// {A: 100/40} against new {A: 100/30} returns true at the FreeSpace check.
        /// </summary>
        public static Boolean IsDatastoreSummaryArrayUpdated(Vmomi.Datastore.SummaryArray oldSummaryArray, Vmomi.Datastore.SummaryArray newDatastoreSummary)
        {
            if (oldSummaryArray == null && newDatastoreSummary != null)
            {
                return true;
            }

            if (newDatastoreSummary == null)
            {
                return false;
            }

            foreach (Vmomi.Datastore.Summary oldObj in oldSummaryArray)
            {
                Boolean hasNew = false;

                foreach (Vmomi.Datastore.Summary newObj in newDatastoreSummary)
                {
                    // String.Compare is case-sensitive, so names that differ only in case count as
                    // different datastores. When a name repeats, the first match wins.
                    if (String.Compare(oldObj.Name, newObj.Name) == 0)
                    {
                        if (oldObj.Capacity != newObj.Capacity || oldObj.FreeSpace != newObj.FreeSpace)
                        {
                            return true;
                        }

                        hasNew = true;

                        break;
                    }
                }

                if (!hasNew)
                {
                    return true;
                }
            }

            // This second pass finds datastores that appear only in new. Shared names had their
            // sizes compared in the first pass, so only presence is checked here.
            foreach (Vmomi.Datastore.Summary newObj in newDatastoreSummary)
            {
                Boolean hasNew = false;

                foreach (Vmomi.Datastore.Summary oldObj in oldSummaryArray)
                {
                    if (String.Compare(oldObj.Name, newObj.Name) == 0)
                    {
                        hasNew = true;

                        break;
                    }
                }

                if (!hasNew)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null old summary counts as updated. Each group (QuickStats_, Runtime, Hardware) is
        /// compared only when it is present on both sides, so a group that appears or disappears on
        /// one side alone reports no change.
        /// </summary>
        public static Boolean IsHostSummaryUpdated(Vmomi.Host.Summary oldSummary, Vmomi.Host.Summary newSummary)
        {
            if (oldSummary == null)
            {
                return true;
            }

            if (oldSummary.QuickStats_ != null && newSummary.QuickStats_ != null)
            {
                if (oldSummary.QuickStats_.OverallCpuUsage != newSummary.QuickStats_.OverallCpuUsage || oldSummary.QuickStats_.OverallMemoryUsage != newSummary.QuickStats_.OverallMemoryUsage)
                {
                    return true;
                }
            }

            if (oldSummary.Runtime != null && newSummary.Runtime != null)
            {
                if (oldSummary.Runtime.ConnectionState != newSummary.Runtime.ConnectionState)
                {
                    return true;
                }
            }

            if (oldSummary.Hardware != null && newSummary.Hardware != null)
            {
                if (oldSummary.Hardware.CpuMhz != newSummary.Hardware.CpuMhz || String.Compare(oldSummary.Hardware.CpuModel, newSummary.Hardware.CpuModel) != 0 || oldSummary.Hardware.MemorySize != newSummary.Hardware.MemorySize || String.Compare(oldSummary.Hardware.Model, newSummary.Hardware.Model) != 0 || oldSummary.Hardware.NumCpuCores != newSummary.Hardware.NumCpuCores || oldSummary.Hardware.NumCpuPkgs != newSummary.Hardware.NumCpuPkgs || oldSummary.Hardware.NumCpuThreads != newSummary.Hardware.NumCpuThreads || oldSummary.Hardware.NumNics !=newSummary.Hardware.NumNics || String.Compare(oldSummary.Hardware.Vendor, newSummary.Hardware.Vendor) != 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
