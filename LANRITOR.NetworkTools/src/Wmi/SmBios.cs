/*
 * Decodes a raw SMBIOS structure table into typed records for BIOS, system, baseboard, processor
 * and memory data. Parse is the entry point. It first runs ParseLegacy, which indexes the
 * structures with GetNumberOfStructures, finds each wanted structure by type and occurrence
 * through FindStructureOffset, reads fields at fixed byte offsets and resolves string numbers with
 * GetStringsOfStructure. When that pass yields no processors, Parse runs ParsePartialNew. That
 * parser walks the table in order, lets each SmBiosStructure subclass find its own end through
 * Fill, and copies processor fields through a table of offset-to-setter records. Errors raised
 * while Parse runs reach the caller as SmbiosParseException, after the raw bytes are logged at
 * debug level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using System.Reflection;
using System.Xml.Serialization;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Result container: the single-structure fields are null when their type is absent, and the
    /// lists get one entry per structure found of types 4, 17 and 6.
    /// </summary>
    [Serializable]
    public class SmBios
    {
        /// <summary>
        /// log4net logger named after SmBios; used only to note the processor fallback and to dump
        /// the raw table when parsing fails.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public BiosInformation BiosInfo;
        public SystemInformation SystemInfo;
        public BaseBoardInformation BaseBoardInfo;
        /// <summary>
        /// Filled from type 4 structures by ParseLegacy, or, when that finds none, by the
        /// ParsePartialNew results that Parse appends.
        /// </summary>
        public List<ProcessorInfo> ProcInfoList;
        public BiosMemoryInfo MemoryInfo;
        public BiosMemoryInfo5 MemoryInfo5;
        /// <summary>
        /// One entry per type 17 structure found, looked up as many times as the device count in
        /// the type 16 structure says.
        /// </summary>
        public List<BiosMemDevInfo> MemDevList;
        /// <summary>
        /// Type 6 entries, looked up as many times as the module count in the type 5 structure
        /// says.
        /// </summary>
        public List<BiosMemDevInfo6> MemDevOldList;
        /// <summary>
        /// Type, per-type index, offset and total size of each structure located by
        /// GetNumberOfStructures; here it is used only to count processors.
        /// </summary>
        public List<TypeInfoStructure> StructInfoList;
        /// <summary>
        /// Equals StructInfoList.Count once ParseLegacy has run.
        /// </summary>
        public int StructNumber;
        /// <summary>
        /// Number of type 4 entries in StructInfoList, which sets how many processor lookups
        /// ParseLegacy makes.
        /// </summary>
        public int CpuNumber;

        /// <summary>
        /// The lists are created up front because the parsers add to them without null checks, and
        /// GetNumberOfStructures receives StructInfoList by ref.
        /// </summary>
        public SmBios()
        {
            this.MemDevList = new List<BiosMemDevInfo>();
            this.MemDevOldList = new List<BiosMemDevInfo6>();
            this.StructInfoList = new List<TypeInfoStructure>();
            this.ProcInfoList = new List<ProcessorInfo>();
            this.StructNumber = 0;
            this.CpuNumber = 0;
        }

        /// <summary>
        /// Builds the result in a fixed order. The structure index comes first, since CpuNumber is
        /// counted from it, then the single structures, then each processor and memory device by
        /// its 1-based occurrence. A lookup that finds nothing leaves a null field or skips a list
        /// entry instead of failing. Any other exception, such as a read past the array end or a
        /// bad date string, is wrapped in SmbiosParseException, while one already of that type
        /// passes through unchanged.
        /// </summary>
        public static SmBios ParseLegacy(Byte[] rawData)
        {
            try
            {
                SmBios smbios = new SmBios();

                smbios.StructNumber = GetNumberOfStructures(rawData, ref smbios.StructInfoList);
                smbios.BiosInfo = ParseBiosInformation(rawData);
                smbios.SystemInfo = ParseSystemInformation(rawData);
                smbios.BaseBoardInfo = ParseBaseBoardInformation(rawData);
                smbios.CpuNumber = 0;
                for (int i = 0; i < smbios.StructInfoList.Count; i++)
                {
                    if (smbios.StructInfoList[i].Type == 0x04)
                        smbios.CpuNumber++;
                }
                if (smbios.CpuNumber > 0)
                {
                    // The lookup index i + 1 is 1-based because FindStructureOffset reads 0 as
                    // "first match" and n as the nth match; with CpuNumber 2 the calls use 1 and
                    // 2.
                    for (int i = 0; i < smbios.CpuNumber; i++)
                    {
                        ProcessorInfo temp = ParseProcInformation(rawData, (i + 1));
                        if (temp != null)
                            smbios.ProcInfoList.Add(temp);
                    }
                }
                //Get Physical memory information
                smbios.MemoryInfo = ParseBiosMemoryInformation(rawData);
                if (smbios.MemoryInfo != null)
                {
                    // The device count is the Int16 read from the type 16 structure; a negative
                    // value makes the loop run zero times, and each device found is appended in
                    // table order.
                    int numDev = smbios.MemoryInfo.NumOfMemDevices;
                    for (int i = 0; i < numDev; i++)
                    {
                        BiosMemDevInfo BiosMemDevTable = ParseBiosMemDevInfo(rawData, (i + 1));
                        if (BiosMemDevTable != null)
                            smbios.MemDevList.Add(BiosMemDevTable);
                    }
                }
                // maintaining for old versions
                smbios.MemoryInfo5 = ParseBiosMemoryInfo5(rawData);
                if (smbios.MemoryInfo5 != null)
                {
                    // The module count is a single byte from the type 5 structure, so it lies
                    // between 0 and 255.
                    int numDev = smbios.MemoryInfo5.NumOfMemModules;
                    for (int i = 0; i < numDev; i++)
                    {
                        BiosMemDevInfo6 BiosMemDevTable6 = ParseBiosMemDevInfo6(rawData, (i + 1));
                        if (BiosMemDevTable6 != null)
                            smbios.MemDevOldList.Add(BiosMemDevTable6);
                    }
                }

                return smbios;
            }
            catch (SmbiosParseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SmbiosParseException(e);
            }
        }


        /// <summary>
        /// Walks the table from offset 0. For each structure it skips the formatted area using the
        /// length byte, then scans the string area for two zero bytes in a row, which mark the
        /// start of the next structure. A structure is recorded only on the following pass, once
        /// the next start is known, so its Length covers the formatted area, the strings and the
        /// terminator. Index numbers structures of the same type from 0 in table order: types 4, 4,
        /// 17 get Index 0, 1, 0.
        /// </summary>
        private static int GetNumberOfStructures(Byte[] rawData, ref List<TypeInfoStructure> list)
        {
            int offset = 0;
            int i;
            int nullTerminatorCount = 0;
            int prevOffset = 0;
            byte prevType = 0;
            int offsetCount = 0; // to avoid infinite loop


            // Stopping one byte short keeps rawData[offset + 1], the length byte, inside the
            // array.
            while (offset < (rawData.Length - 1))
            {
                offsetCount++;
                // If a string area has no double zero, offset never moves and the same structure
                // is read again on every pass. This cap turns that case into an
                // SmbiosParseException after 1000 passes, and it also limits a table to 1000
                // structures.
                if (offsetCount > 1000)
                    throw new SmbiosParseException();

                if (offset != 0)
                {
                    // Searches backwards for the most recent entry of the same type so the new
                    // Index continues its count; i ends at -1 when the type has not been seen yet.
                    for (i = list.Count - 1; i >= 0; i--)
                    {
                        if (list[i].Type == prevType)
                            break;
                    }

                    TypeInfoStructure s = new TypeInfoStructure();
                    s.Type = prevType;
                    s.Index = ((i < 0) ? 0 : (list[i].Index + 1));
                    s.Offset = prevOffset;
                    s.Length = offset - prevOffset;
                    //sanity check
                #region sanity_check
                    // the offset must lie inside the array, the length must be positive and shorter than the smbios data array itself
                    if (prevOffset < rawData.Length && s.Length > 0 && s.Length < rawData.Length)
                        list.Add(s);
                #endregion sanity_check


                }

                prevType = rawData[offset];

                nullTerminatorCount = 0;

                prevOffset = offset;
                // nextOffset is the first byte of the string area, found by adding the length byte
                // to the structure start.
                int nextOffset = offset + rawData[offset + 1];
                if (nextOffset >= rawData.Length)
                    break;

                // Within the strings table can a string/table end with 2 nulls or more often with 1 null.
                // Then it gets separated from other strings with 3 or more nulls. 
                while (nextOffset < rawData.Length)
                {
                    // Two zero bytes in a row end the structure, and any non-zero byte resets the
                    // count. For a string area "AB\0\0" starting at 0x20, the second zero is at
                    // 0x23 and the next structure starts at 0x24.
                    if (rawData[nextOffset] == 0x00)
                    {
                        nullTerminatorCount++;

                        if (nullTerminatorCount >= 2)
                        {
                            offset = nextOffset + 1;
                            break;
                        }
                    }
                    else
                        nullTerminatorCount = 0;

                    nextOffset++;
                }
            }

            return list.Count;
        }


        /// <summary>
        /// Splits the string area after the formatted area into ASCII strings, one per zero byte,
        /// and stops at the second zero of a pair. "AB\0CD\0\0" gives ["AB", "CD"]. A structure
        /// with no strings ("\0\0") gives one empty string, so string number 1 would resolve to "".
        /// Callers subtract 1 from a string-number byte to index this list.
        /// </summary>
        private static List<String> GetStringsOfStructure(Byte[] rawData, Int32 Offset)
        {
            int nullTerminatorCount = 0;
            int StrOffset = Offset + rawData[Offset + 1];
            List<String> strArray = new List<String>();
            for (int i = StrOffset; i < rawData.Length; i++)
            {
                if (rawData[i] == 0x00)
                {
                    nullTerminatorCount++;
                    if (nullTerminatorCount >= 2)
                        break; // end of structure, there is no more string

                    strArray.Add(Encoding.ASCII.GetString(rawData, StrOffset, i - StrOffset));
                    StrOffset = i + 1;
                }
                else
                {
                    if (nullTerminatorCount != 0)
                        nullTerminatorCount = 0;
                }
            }

            return strArray;
        }


        /// <summary>
        /// Returns the start offset of a structure of the given type, or -1. Index 0 and Index 1
        /// both select the first match, and Index n selects the nth match in table order, counted
        /// by GotIndex. It moves between structures the same way as GetNumberOfStructures: length
        /// byte first, then a scan to the double zero.
        /// </summary>
        private static int FindStructureOffset(Byte[] rawData, Int32 Type, Int32 Index)
        {
            int CurOffset = 0;
            int GotIndex = 0;
            int nullTerminatorCount = 0;
            byte GotType = 0;

            // first, find the selected structure
            while (CurOffset < rawData.Length)
            {
                GotType = rawData[CurOffset];
                if (GotType == Type)
                {
                    if (Index == 0) // select first one
                        break;
                    else
                        if (++GotIndex == Index) // select one of several
                            break;
                }

                nullTerminatorCount = 0;

                int nextOffset = CurOffset + rawData[CurOffset + 1];
                if (nextOffset >= rawData.Length)
                    break;

                // Within the strings table can a string/table end with 2 nulls or more often with 1 null.
                // Then it gets separated from other strings with 3 or more nulls. 
                while (nextOffset < rawData.Length)
                {
                    if (rawData[nextOffset] == 0x00)
                    {
                        nullTerminatorCount++;

                        if (nullTerminatorCount >= 2)
                        {
                            CurOffset = nextOffset + 1;
                            break;
                        }
                    }
                    else
                        if (nullTerminatorCount != 0)
                            nullTerminatorCount = 0;

                    nextOffset++;
                }
            }

            // if there is no structure maching the selection (either type or last desired index)
            if (GotType != Type || CurOffset == rawData.Length)
                CurOffset = -1;

            // The length test covers a walk that ended by hopping past the last structure. There
            // GotType can still equal Type from a match that was not the wanted occurrence, and
            // only CurOffset shows that nothing was selected.
            return CurOffset;
        }


        /// <summary>
        /// Reads the type 0 structure, which must sit at offset 0; otherwise it returns null
        /// without searching further. Offsets 4, 5 and 8 hold 1-based string numbers, and 0 or a
        /// number past the list leaves the field unset.
        /// </summary>
        private static BiosInformation ParseBiosInformation(Byte[] rawData)
        {
            const int CurOffset = 0;
            if (rawData[CurOffset] != 0x00)
            {
                return null;
            }

            BiosInformation res = new BiosInformation();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);

            // Strings
            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;
            int index = rawData[CurOffset + 4] - 1;
            if (index >= 0 && index < strCount)
                res.Vendor = strArray[index];
            index = rawData[CurOffset + 5] - 1;
            if ((index >= 0) && (index < strCount))
                res.BiosVersion = strArray[index];
            res.BiosStartingAddressSegment = BitConverter.ToUInt16(rawData, CurOffset + 6);
            index = rawData[CurOffset + 8] - 1;
            if ((index >= 0) && (index < strCount))
            {
                // The release date string is read as month/day/year, split on '/' or space.
                // "03/15/99" becomes 1999-03-15, and a four-digit year is kept as is. Fewer than
                // three parts, non-numeric parts or an invalid date throw, and ParseLegacy wraps
                // that in SmbiosParseException.
                char[] sep = new char[] { ' ', '/' };
                String[] dtime = strArray[index].Split(sep);
                Int32[] time = new Int32[3];
                for (int i = 0; i < 3; i++)
                {
                    String t = dtime[i];
                    time[i] = Convert.ToInt32(t);
                    if (i == 2)
                        if (time[i] < 100)
                            time[i] += 1900;
                }
                DateTime dt = new DateTime(time[2], time[0], time[1]);
                res.BiosReleaseDate = dt;
            }


            // A ROM size byte n gives 64000 * (n + 1), so a byte of 1 yields 128000.
            res.BiosRomSize = 64000 * (rawData[CurOffset + 9] + 1);
            // Offsets 10 to 17 are read as one 64-bit value, and the two bytes at 18 as the
            // extension word.
            res.BiosCharacteristics = BitConverter.ToInt64(rawData, CurOffset + 10);
            res.BiosCharacteristicsExtBytes = BitConverter.ToUInt16(rawData, CurOffset + 18);
            res.SystemBiosMajorRelease = rawData[CurOffset + 20];
            res.SystemBiosMinorRelease = rawData[CurOffset + 21];
            res.EmbeddedControlFirmwareMajorRelease = rawData[CurOffset + 22];
            res.EmbeddedControlFirmwareMinorRelease = rawData[CurOffset + 23];

            return res;
        }

        /// <summary>
        /// Reads the first type 1 structure; string numbers at offsets 4 to 7, 25 and 26 select
        /// entries from its string area.
        /// </summary>
        private static SystemInformation ParseSystemInformation(Byte[] rawData)
        {
            int CurOffset = FindStructureOffset(rawData, 0x01, 0);
            if (CurOffset == -1)
            {
                return null;
            }

            SystemInformation res = new SystemInformation();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);

            // Strings
            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;
            int index = rawData[CurOffset + 4] - 1;
            if (index >= 0 && index < strCount)
                res.Manufacturer = strArray[index];
            index = rawData[CurOffset + 5] - 1;
            if (index >= 0 && index < strCount)
                res.ProductName = strArray[index];
            index = rawData[CurOffset + 6] - 1;
            if (index >= 0 && index < strCount)
                res.Version = strArray[index];
            index = rawData[CurOffset + 7] - 1;
            if (index >= 0 && index < strCount)
                res.SerialNumber = strArray[index];

            // The 16 bytes at offset 8 are written as 32 hex digits in array order and passed to
            // the Guid string constructor; bytes 00 11 22 ... FF give the Guid text
            // 00112233-4455-6677-8899-aabbccddeeff.
            String uuid = "";
            for (int i = 0; i < 16; i++)
                uuid += String.Format("{0:X2}", rawData[CurOffset + 8 + i]);
            res.Uuid = new Guid(uuid);

            res.WakeUpType = rawData[CurOffset + 24];
            index = rawData[CurOffset + 25] - 1;
            if (index >= 0 && index < strCount)
                res.SkuNumber = strArray[index];
            index = rawData[CurOffset + 26] - 1;
            if (index >= 0 && index < strCount)
                res.Family = strArray[index];

            return res;
        }

        /// <summary>
        /// Reads the first type 2 structure: five string numbers at offsets 4 to 8 and the board
        /// type byte at 13.
        /// </summary>
        private static BaseBoardInformation ParseBaseBoardInformation(Byte[] rawData)
        {
            int CurOffset = FindStructureOffset(rawData, 0x02, 0);
            if (CurOffset == -1)
            {
                return null;
            }

            BaseBoardInformation res = new BaseBoardInformation();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);

            // Strings
            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;
            int index = rawData[CurOffset + 4] - 1;
            if (index >= 0 && index < strCount)
                res.Manufacturer = strArray[index];
            index = rawData[CurOffset + 5] - 1;
            if (index >= 0 && index < strCount)
                res.Product = strArray[index];
            index = rawData[CurOffset + 6] - 1;
            if (index >= 0 && index < strCount)
                res.Version = strArray[index];
            index = rawData[CurOffset + 7] - 1;
            if (index >= 0 && index < strCount)
                res.SerialNumber = strArray[index];
            index = rawData[CurOffset + 8] - 1;
            if (index >= 0 && index < strCount)
                res.AssetTag = strArray[index];

            res.BoardType = rawData[CurOffset + 13]; //most of motherboards don't print that

            return res;
        }

        /// <summary>
        /// Reads the numCpu-th type 4 structure (1-based, as FindStructureOffset counts). Offsets
        /// are read directly from the structure start; a read past the array end throws, and
        /// ParseLegacy turns that into SmbiosParseException. ProcessorID is set to 0 here and is
        /// not read from the data.
        /// </summary>
        private static ProcessorInfo ParseProcInformation(Byte[] rawData, Int32 numCpu)
        {
            int CurOffset = FindStructureOffset(rawData, 0x04, numCpu);
            if (CurOffset == -1)
                return null;

            ProcessorInfo res = new ProcessorInfo();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);

            // Strings
            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;
            int index = rawData[CurOffset + 4] - 1;
            if (index >= 0 && index < strCount)
                res.SocketDesignation = strArray[index];


            res.ProcessorType = rawData[CurOffset + 5];
            res.ProcessorFamily = rawData[CurOffset + 6];
            index = rawData[CurOffset + 7] - 1;
            if (index >= 0 && index < strCount)
                res.Manufacturer = strArray[index];
            index = rawData[CurOffset + 16] - 1;
            if (index >= 0 && index < strCount)
                res.Version = strArray[index];

            res.MaxSpeed = BitConverter.ToUInt16(rawData, CurOffset + 20);
            res.CurrentSpeed = BitConverter.ToUInt16(rawData, CurOffset + 22);
            res.ProcUpgrade = rawData[CurOffset + 25];
            index = rawData[CurOffset + 32] - 1;
            if (index >= 0 && index < strCount)
                res.SerialNumber = strArray[index];
            index = rawData[CurOffset + 33] - 1;
            if (index >= 0 && index < strCount)
                res.AssetTag = strArray[index];
            res.CoreCount = rawData[CurOffset + 35];
            res.CoreEnabled = rawData[CurOffset + 36];
            res.ThreadCount = rawData[CurOffset + 37];

            res.ProcessorID = 0;

            res.ExternalClock = BitConverter.ToUInt16(rawData, CurOffset + 18);
            res.Status = rawData[CurOffset + 24];


            res.Voltage = rawData[CurOffset + 17];
            res.strVoltage = "";

            // Characteristics bytes
            res.ProcCharacteristics = BitConverter.ToUInt16(rawData, CurOffset + 38);
            // Only bit value 0x04 of the characteristics word is tested: 0x0004 or 0x00FC give
            // "Yes", and 0x0002 gives "Unknown".
            if ((res.ProcCharacteristics & 0x04) != 0)
                res.strProcCharacteristics = "Yes";
            else
                res.strProcCharacteristics = "Unknown";


            return res;
        }


        /// <summary>
        /// Reads the first type 16 structure; the device count at offset 13 sets how many type 17
        /// lookups ParseLegacy makes.
        /// </summary>
        private static BiosMemoryInfo ParseBiosMemoryInformation(Byte[] rawData)
        {
            int CurOffset = FindStructureOffset(rawData, 0x10, 0);
            if (CurOffset == -1)
            {
                return null;
            }

            BiosMemoryInfo res = new BiosMemoryInfo();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);
            res.Location = rawData[CurOffset + 4];
            res.Use = rawData[CurOffset + 5];
            res.MemErrCorrection = rawData[CurOffset + 6];
            res.MaxCapacity = BitConverter.ToUInt32(rawData, CurOffset + 7);
            res.NumOfMemDevices = BitConverter.ToInt16(rawData, CurOffset + 13);

            return res;
        }

        /// <summary>
        /// Reads the numDev-th type 17 structure. The numeric fields are read first, then the
        /// string numbers at offsets 16, 17 and 23 to 26 are resolved against its string area.
        /// </summary>
        private static BiosMemDevInfo ParseBiosMemDevInfo(Byte[] rawData, Int32 numDev)
        {
            int CurOffset = FindStructureOffset(rawData, 0x11, (numDev));
            if (CurOffset == -1)
            {
                return null;
            }

            BiosMemDevInfo res = new BiosMemDevInfo();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);
            res.TotalWidth = BitConverter.ToUInt16(rawData, CurOffset + 8);
            res.DataWidth = BitConverter.ToUInt16(rawData, CurOffset + 10);
            res.Size = BitConverter.ToUInt16(rawData, CurOffset + 12);
            res.DevSet = rawData[CurOffset + 15];
            res.MemType = rawData[CurOffset + 18];
            res.TypeDetails = BitConverter.ToUInt16(rawData, CurOffset + 19);
            res.Speed = BitConverter.ToUInt16(rawData, CurOffset + 21);

            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;

            int index = rawData[CurOffset + 16] - 1;
            if (index >= 0 && index < strCount)
                res.strDevLocator = strArray[index];

            index = rawData[CurOffset + 17] - 1;
            if (index >= 0 && index < strCount)
                res.strBankLocator = strArray[index];

            index = rawData[CurOffset + 23] - 1;
            if (index >= 0 && index < strCount)
                res.strManufacturer = strArray[index];


            index = rawData[CurOffset + 24] - 1;
            if (index >= 0 && index < strCount)
                res.strSerNumber = strArray[index];

            index = rawData[CurOffset + 25] - 1;
            if (index >= 0 && index < strCount)
                res.strAssetTag = strArray[index];

            index = rawData[CurOffset + 26] - 1;
            if (index >= 0 && index < strCount)
                res.strPartNumber = strArray[index];

            return res;
        }

        /// <summary>
        /// Reads the first type 5 structure. MaxCapacity is 2 to the power of the module size byte,
        /// so 10 gives 1024 and 0 gives 1, and the module count at offset 14 drives the type 6
        /// lookups.
        /// </summary>
        private static BiosMemoryInfo5 ParseBiosMemoryInfo5(Byte[] rawData)
        {
            int CurOffset = FindStructureOffset(rawData, 0x05, 0);
            if (CurOffset == -1)
            {
                return null;
            }

            BiosMemoryInfo5 res = new BiosMemoryInfo5();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);
            res.ErrDetection = rawData[CurOffset + 4];
            res.ErrCorrecting = rawData[CurOffset + 5];
            res.strErrCorrecting = "";
            res.SupportedInterleave = rawData[CurOffset + 6];
            res.CurentInterleave = rawData[CurOffset + 7];
            res.MaxModuleSize = rawData[CurOffset + 8];
            res.MaxCapacity = (UInt32)Math.Pow(2, ((double)(res.MaxModuleSize)));
            res.SupportedSpeed = BitConverter.ToUInt16(rawData, CurOffset + 9);
            res.SupportedMemTypes = BitConverter.ToUInt16(rawData, CurOffset + 11);
            res.ModuleVoltage = rawData[CurOffset + 13];
            res.NumOfMemModules = rawData[CurOffset + 14];

            return res;
        }

        /// <summary>
        /// Reads the numDev-th type 6 structure: a socket string number at offset 4, then byte and
        /// word fields at offsets 5 to 10.
        /// </summary>
        private static BiosMemDevInfo6 ParseBiosMemDevInfo6(Byte[] rawData, Int32 numDev)
        {
            int CurOffset = FindStructureOffset(rawData, 0x06, (numDev));
            if (CurOffset == -1)
            {
                return null;
            }

            BiosMemDevInfo6 res = new BiosMemDevInfo6();
            res.Type = rawData[CurOffset];
            res.Length = rawData[CurOffset + 1];
            res.Handle = BitConverter.ToInt16(rawData, CurOffset + 2);

            List<String> strArray = GetStringsOfStructure(rawData, CurOffset);
            int strCount = strArray.Count;

            int index = rawData[CurOffset + 4] - 1;
            if (index >= 0 && index < strCount)
                res.SocketDesignation = strArray[index];
            res.BankConnections = rawData[CurOffset + 5];
            res.Speed = rawData[CurOffset + 6];
            res.MemType = BitConverter.ToUInt16(rawData, CurOffset + 7);
            res.InstalledSize = rawData[CurOffset + 9];
            res.EnabledSize = rawData[CurOffset + 10];

            return res;
        }

        /// <summary>
        /// Walks the table strictly in order. Each type byte picks a class through CreateStructure,
        /// its Fill works out EndIndex, and the next structure starts one byte later. Only
        /// processor structures are kept; every other structure is parsed just to find where it
        /// ends. The walk stops at the 0x7F end-of-table structure or at the end of the array. A
        /// null or empty array fails with ArgumentException before the try block, so that exception
        /// is not wrapped.
        /// </summary>
        public static SmBios ParsePartialNew(byte[] rawData)
        {
            if (rawData == null || rawData.Length == 0)
                throw new ArgumentException("Smbios data is null or empty", "rawData");

            try
            {
                var smBios = new SmBios();
                int startIndex = 0;
                bool isEndOfTable = false;
                while (startIndex < rawData.Length && !isEndOfTable)
                {
                    SmBiosStructure structure = CreateStructure(rawData[startIndex]);
                    structure.Fill(startIndex, rawData);
                    startIndex = structure.EndIndex + 1;
                    if (structure is ProcessorInfo)
                        smBios.ProcInfoList.Add((ProcessorInfo)structure);
                    else if (structure is EndOfTableStructure)
                        isEndOfTable = true;
                }

                return smBios;
            }
            catch (SmbiosParseException)
            {
                // When debug logging is on, the whole table is logged as space-separated decimal
                // byte values followed by "EOB".
                if (logger.IsDebugEnabled)
                    logger.Debug("Smbios parsing exception: " + String.Join(" ", rawData.Select(b => b.ToString()).ToArray()) + " EOB");

                throw;
            }
            catch (Exception error)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("Smbios parsing exception: " + String.Join(" ", rawData.Select(b => b.ToString()).ToArray()) + " EOB");

                throw new SmbiosParseException(error);
            }
        }

        /// <summary>
        /// Runs ParseLegacy and, only when it returns no processors, adds the processors found by
        /// ParsePartialNew to the same result, so every other field comes from the legacy pass. If
        /// ParseLegacy throws, the fallback is not tried.
        /// </summary>
        public static SmBios Parse(byte[] rawData)
        {
            try
            {
                var smBios = ParseLegacy(rawData);
                // if we cannot parse the data with the legacy algorithm then use the new one to parse processors
                if (smBios.ProcInfoList.Count == 0)
                {
                    logger.Info("Could not processors with legacy smbios parsing. Using new parsing algorithm");
                    var tempSmBios = ParsePartialNew(rawData);
                    foreach (var procInfo in tempSmBios.ProcInfoList)
                        smBios.ProcInfoList.Add(procInfo);
                }
                return smBios;
            }
            catch (SmbiosParseException)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("Smbios parsing exception: " + String.Join(" ", rawData.Select(b => b.ToString()).ToArray()) + " EOB");

                throw;
            }
            catch (Exception error)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("Smbios parsing exception: " + String.Join(" ", rawData.Select(b => b.ToString()).ToArray()) + " EOB");

                throw new SmbiosParseException(error);
            }
        }

        /// <summary>
        /// Maps a type byte to the class whose Fill will parse it: 0x04 to ProcessorInfo, 0x7F to
        /// EndOfTableStructure, and any other type to the plain SmBiosStructure, which reads only
        /// the header and strings.
        /// </summary>
        private static SmBiosStructure CreateStructure(byte type)
        {
            if (type == ProcessorInfo.TypeNumber)
                return new ProcessorInfo();
            else if (type == EndOfTableStructure.TypeNumber)
                return new EndOfTableStructure();

            return new SmBiosStructure();
        }
    }

    /// <summary>
    /// Index entry made by GetNumberOfStructures. Index is the 0-based occurrence among structures
    /// of the same Type, Offset is the start byte, and Length is the full size including strings
    /// and the double-zero terminator.
    /// </summary>
    [Serializable]
    public class TypeInfoStructure
    {
        public TypeInfoStructure()
        {
        }
        public Int32 Type;
        public Int32 Index;
        public Int32 Offset;
        public Int32 Length;

    }

    /// <summary>
    /// Base record for the sequential parser. Fill reads the common header and string area and sets
    /// StartIndex and EndIndex, and subclasses then read their fields through GetValue and
    /// FillCustom, which need those values set first. The legacy parser sets only Type, Length and
    /// Handle on its subclasses and leaves these members at their defaults.
    /// </summary>
    [Serializable]
    public class SmBiosStructure
    {

        public Byte Type;     // 0
        public Byte Length;   // 1
        public Int16 Handle;  // 2 - Unique identifier for the structure

        public int StartIndex { get; set; } //starting index of structure inside the raw array of smbios raw data
        public int EndIndex { get; set; } //last index of structure inside the raw array of smbios raw data

        public List<String> SmBiosTextStrings { get; set; }

        public SmBiosStructure()
        {
            SmBiosTextStrings = new List<string>();
        }

        /// <summary>
        /// Sets EndIndex to the second zero of the double-zero terminator, so the caller's next
        /// structure begins at EndIndex + 1. Example: at StartIndex 0 with Length 0x1A and bytes
        /// "AB\0C\0\0" from 0x1A, the strings "AB" and "C" are stored and EndIndex is 0x1F.
        /// </summary>
        public virtual void Fill(int startIndex, Byte[] rawSmBiosData)
        {
            if (rawSmBiosData.Length - startIndex < 6) // 2 (handle) + 4 (terminator)
                throw new SmbiosParseException("Attemtping to parse an Smbios structure however not enough bytes");

            StartIndex = startIndex;
            Type = rawSmBiosData[StartIndex];
            Length = rawSmBiosData[StartIndex + 1]; // 1 is the length offset

            // Length must cover at least the four header bytes (type, length, handle); anything
            // shorter cannot be a structure.
            if (Length < 4)
                throw new SmbiosParseException("Cannot parse an Smbios structure of length: " + Length);


            int stringsEnd = StartIndex + Length;

            // check for no text at end of structure
            if (rawSmBiosData[stringsEnd] == 0 && rawSmBiosData[stringsEnd + 1] == 0)
            {
                EndIndex = stringsEnd + 1;
                return;
            }

            int textStartIndex = stringsEnd;
            int textEndIndex = stringsEnd;
            bool readStrings = true;

            int i = stringsEnd;
            while (i < rawSmBiosData.Length && readStrings)
            {
                bool foundString = false;

                while (i < rawSmBiosData.Length && !foundString)
                {
                    if (rawSmBiosData[i] == 0)
                        foundString = true;

                    i++;
                }              

                textEndIndex = i;
                int strStart = textStartIndex;
                // strLen leaves out the zero that ended the inner scan, since i has already
                // stepped past it.
                int strLen = textEndIndex - 1 - textStartIndex;
                textStartIndex = textEndIndex;
                SmBiosTextStrings.Add(Encoding.ASCII.GetString(rawSmBiosData, strStart, strLen));

                // A zero right after a string's terminator is the second zero of the pair, so the
                // string area is finished and i is left on that byte.
                if (rawSmBiosData[i] == 0)
                    readStrings = false;
            }

            EndIndex = i;
        }

        /// <summary>
        /// Reads a field at offset from StartIndex. A byte is read directly and a UInt16 through
        /// BitConverter. A String comes from a 1-based string number looked up in
        /// SmBiosTextStrings, giving null for 0 or an out-of-range number. Any other T yields its
        /// default value.
        /// </summary>
        protected T GetValue<T>(int offset, Byte[] rawSmBiosData)
        {
            if(typeof(T) == typeof(byte))
                return (T)(object)(rawSmBiosData[StartIndex + offset]);
            else if (typeof(T) == typeof(UInt16))
                return (T)(object)BitConverter.ToUInt16(rawSmBiosData, StartIndex + offset);
            else if (typeof(T) == typeof(String))
            {
                // string numbers are 1-based, 0 means no string
                int stringIndex = rawSmBiosData[StartIndex + offset] - 1;
                if (stringIndex < 0 || stringIndex >= SmBiosTextStrings.Count)
                    return default(T);
                return (T)(object)SmBiosTextStrings[stringIndex];
            }
            else
                return default(T);
        }

        /// <summary>
        /// Boxes the field for the MappingRecord setters; a data type not listed in the switch
        /// leaves the value null.
        /// </summary>
        protected object GetValue(SmBiosDataType dataType, int offset, Byte[] rawSmBiosData)
        {
            object value = null;
            switch (dataType)
            {
                case SmBiosDataType.Text:
                    value = GetValue<String>(offset, rawSmBiosData);
                    break;
                case SmBiosDataType.Byte:
                    value = GetValue<byte>(offset, rawSmBiosData);
                    break;
                case SmBiosDataType.Word:
                    value = GetValue<UInt16>(offset, rawSmBiosData);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Applies the mapping records in table order. The walk stops at the first field that
        /// does not fit inside the formatted area, so with ascending offsets every later field
        /// keeps its default value too.
        /// </summary>
        protected void FillCustom(List<MappingRecord> mappingTable, SmBiosStructure smBiosStructure, Byte[] rawSmBiosData)
        {
            foreach(var mappingRecord in mappingTable)
            {
                // With the ProcessorInfo table and a structure of Length 0x1A, fields up to
                // ProcUpgrade at 0x19 are kept (0x19 + 1 = 0x1A fits). The walk stops at the
                // serial number text at 0x20, so later fields stay at defaults. A Word at 0x26
                // needs Length 0x28.
                if (mappingRecord.Offset + (mappingRecord.DataType == SmBiosDataType.Word ? 2 : 1) > Length)
                    return; // most likely this is a cpu that is used without being socketed

                mappingRecord.Setter(smBiosStructure, GetValue(mappingRecord.DataType, mappingRecord.Offset, rawSmBiosData));
            }
        }

        /// <summary>
        /// Describes one field: its data type, its offset from StartIndex, and a setter that takes
        /// the target structure and the boxed value from GetValue.
        /// </summary>
        protected class MappingRecord
        {
            public SmBiosDataType DataType { get; set; }
            public int Offset { get; set; }
            public Action<Object, Object> Setter { get; set; }

            public MappingRecord(SmBiosDataType dataType, int offset, Action<Object, Object> setter)
            {
                DataType = dataType;
                Offset = offset;
                Setter = setter;
            }
        }
    }

    /// <summary>
    /// Fill accepts only start index 0 and reads Length from byte 5, EndIndex as Length - 1 and the
    /// structure count from byte 0x1C. It replaces the base Fill entirely, so Type, Handle and
    /// strings stay unset.
    /// </summary>
    public class EntryPointStructure: SmBiosStructure
    {
        public int NumberOfSmbiosStructures { get; set; }
        public EntryPointStructure ()
        {
        }

        public override void Fill (int startIndex, byte[] rawSmBiosData)
        {
            if (startIndex != 0)
                throw new ArgumentException("start index for Entry point structure should be 0", "startIndex");

            StartIndex = startIndex;
            Length = rawSmBiosData [5];
            EndIndex = startIndex + Length - 1;
            NumberOfSmbiosStructures = rawSmBiosData [0x1C];
        }
    }

    /// <summary>
    /// Type 0x7F marks the end of the table; it uses the base Fill, and ParsePartialNew stops once
    /// it has read it.
    /// </summary>
    public class EndOfTableStructure: SmBiosStructure
    {
        public const byte TypeNumber = 0x7F;

        public EndOfTableStructure ()
        {
        }
    }

    /// <summary>
    /// Type 0 record from ParseBiosInformation. BiosRomSize holds the computed size rather than the
    /// raw byte, and BiosReleaseDate keeps its default when the structure has no date string.
    /// </summary>
    [Serializable]
    public class BiosInformation : SmBiosStructure
    {
        public String Vendor;
        public String BiosVersion;
        public UInt16 BiosStartingAddressSegment;
        public DateTime BiosReleaseDate;
        public Int64 BiosRomSize;
        public Int64 BiosCharacteristics;
        public UInt16 BiosCharacteristicsExtBytes;
        public Byte SystemBiosMajorRelease;
        public Byte SystemBiosMinorRelease;
        public Byte EmbeddedControlFirmwareMajorRelease;
        public Byte EmbeddedControlFirmwareMinorRelease;



    }

    /// <summary>
    /// Type 1 record from ParseSystemInformation; string fields stay null when their number is 0 or
    /// past the string list.
    /// </summary>
    [Serializable]
    public class SystemInformation : SmBiosStructure
    {
        // format as in SMBIOS spec
        public String Manufacturer;
        public String ProductName;
        public String Version;
        public String SerialNumber;
        public String SkuNumber;
        public String Family;
        public Guid Uuid;
        public Byte WakeUpType;
        public String strWakeUpType;
    }

    /// <summary>
    /// Type 2 record from ParseBaseBoardInformation, with the same rule for unresolved string
    /// numbers.
    /// </summary>
    [Serializable]
    public class BaseBoardInformation : SmBiosStructure
    {
        public String Manufacturer;
        public String Product;
        public String Version;
        public String SerialNumber;
        public String AssetTag;
        public Byte BoardType;
        public String strBoardType;
    }

    /// <summary>
    /// Type 4 record, filled either field by field in ParseProcInformation or through Fill and the
    /// mapping table in the sequential parser; CreateStructure matches on TypeNumber.
    /// </summary>
    [Serializable]
    public class ProcessorInfo : SmBiosStructure
    {
        public const byte TypeNumber = 0x04;


        public String SocketDesignation;
        public String Manufacturer;
        public String Version;
        public String SerialNumber;
        public String AssetTag;
        public Byte ProcessorType;
        public Byte ProcessorFamily;
        public Int64 ProcessorID;
        public Byte Voltage;
        public UInt16 ExternalClock;
        public UInt16 MaxSpeed;
        public UInt16 CurrentSpeed;
        public Byte Status;
        public Byte ProcUpgrade;
        public Byte CoreCount;
        public Byte CoreEnabled;
        public Byte ThreadCount;
        public UInt16 ProcCharacteristics;
        public System.String strProcID;
        public System.String strProcessorType;
        public System.String strProcessorFamily;
        public System.String strProcUpgrade;
        public System.String strVoltage;
        public System.String strProcStatus;
        public System.String strProcCharacteristics;

        /// <summary>
        /// Static and shared by every ProcessorInfo; its offsets match those read by
        /// ParseProcInformation, except that ProcessorID is not mapped.
        /// </summary>
        static List<MappingRecord> mappingTable = new List<MappingRecord>()
        {
            new MappingRecord(SmBiosDataType.Text, 0x04, (object o, object v) => ((ProcessorInfo)o).SocketDesignation = (String)v),
            new MappingRecord(SmBiosDataType.Byte, 0x05, (object o, object v) => ((ProcessorInfo)o).ProcessorType = (byte)v),
            new MappingRecord(SmBiosDataType.Byte, 0x06, (object o, object v) => ((ProcessorInfo)o).ProcessorFamily = (byte)v),
            new MappingRecord(SmBiosDataType.Text, 0x07, (object o, object v) => ((ProcessorInfo)o).Manufacturer = (String)v),
            new MappingRecord(SmBiosDataType.Text, 0x10, (object o, object v) => ((ProcessorInfo)o).Version = (String)v),
            new MappingRecord(SmBiosDataType.Byte, 0x11, (object o, object v) => ((ProcessorInfo)o).Voltage = (byte)v),
            new MappingRecord(SmBiosDataType.Word, 0x12, (object o, object v) => ((ProcessorInfo)o).ExternalClock = (UInt16)v),
            new MappingRecord(SmBiosDataType.Word, 0x14, (object o, object v) => ((ProcessorInfo)o).MaxSpeed = (UInt16)v),
            new MappingRecord(SmBiosDataType.Word, 0x16, (object o, object v) => ((ProcessorInfo)o).CurrentSpeed = (UInt16)v),
            new MappingRecord(SmBiosDataType.Byte, 0x18, (object o, object v) => ((ProcessorInfo)o).Status = (byte)v),
            new MappingRecord(SmBiosDataType.Byte, 0x19, (object o, object v) => ((ProcessorInfo)o).ProcUpgrade = (byte)v),
            new MappingRecord(SmBiosDataType.Text, 0x20, (object o, object v) => ((ProcessorInfo)o).SerialNumber = (String)v),
            new MappingRecord(SmBiosDataType.Text, 0x21, (object o, object v) => ((ProcessorInfo)o).AssetTag = (String)v),
            new MappingRecord(SmBiosDataType.Byte, 0x23, (object o, object v) => ((ProcessorInfo)o).CoreCount = (byte)v),
            new MappingRecord(SmBiosDataType.Byte, 0x24, (object o, object v) => ((ProcessorInfo)o).CoreEnabled = (byte)v),
            new MappingRecord(SmBiosDataType.Byte, 0x25, (object o, object v) => ((ProcessorInfo)o).ThreadCount = (byte)v),
            new MappingRecord(SmBiosDataType.Word, 0x26, (object o, object v) => ((ProcessorInfo)o).ProcCharacteristics = (UInt16)v)
        };

        /// <summary>
        /// The base Fill must run first, since it sets StartIndex, Length and the string list that
        /// FillCustom reads.
        /// </summary>
        public override void Fill(int startIndex, Byte[] rawSmBiosData)
        {
            base.Fill(startIndex, rawSmBiosData);
            FillCustom(mappingTable, this, rawSmBiosData);
        }
    }

    /// <summary>
    /// Type 5 record from ParseBiosMemoryInfo5; MaxCapacity is derived from MaxModuleSize rather
    /// than read.
    /// </summary>
    [Serializable]
    public class BiosMemoryInfo5 : SmBiosStructure
    {
        public Byte ErrDetection;        // 0x04
        public Byte ErrCorrecting;       // 0x05
        public Byte SupportedInterleave; // 0x06
        public Byte CurentInterleave;    // 0x07
        public Byte MaxModuleSize;       // 0x08
        public UInt16 SupportedSpeed;      // 0x09
        public UInt16 SupportedMemTypes;   // 0x0B
        public Byte ModuleVoltage;       // 0x0D
        public Int32 NumOfMemModules;
        public UInt32 MaxCapacity;

        public String strModuleVoltage;
        public String strErrDetection;
        public String strErrCorrecting;
        public String strSupportedInterleave;
        public String strCurentInterleave;
        public String strSupportedSpeed;
        public String strSupportedMemTypes;
    }

    /// <summary>
    /// Type 6 record from ParseBiosMemDevInfo6.
    /// </summary>
    [Serializable]
    public class BiosMemDevInfo6 : SmBiosStructure
    {
        public string SocketDesignation;
        public Byte BankConnections;  // 0x05
        public Byte Speed;            // 0x06
        public UInt16 MemType;        // 0x07
        public Byte InstalledSize;    // 0x09
        public Byte EnabledSize;      // 0x0A

        public string strMemType;
    }

    /// <summary>
    /// Type 16 record: MaxCapacity comes from the four bytes at offset 7, and NumOfMemDevices is
    /// widened from the Int16 at offset 13.
    /// </summary>
    [Serializable]
    public class BiosMemoryInfo : SmBiosStructure
    {
        public Byte Location;
        public Byte Use;
        public Byte MemErrCorrection;
        public UInt32 MaxCapacity;
        public Int32 NumOfMemDevices;

        public String strLocation;
        public String strUse;
        public String strMemErrCorrection;
    }
}
