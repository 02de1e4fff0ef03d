/*
 * Builds display-ready hardware asset records for a computer system, a base board, a processor, a
 * memory module and a PCI device. Each class has two ways in: one constructor reads typed CIM
 * objects and substitutes empty strings, nulls, zero or UNKNOWN for properties that are absent;
 * the other decodes a fixed-layout byte record at set offsets with BitConverter and single-byte
 * casts. Text in byte records sits in 65-byte UTF-8 slots, and text from both paths passes through
 * Utils.FilterStr. The memory class converts sizes to kilobytes and maps a second type numbering
 * onto its own. ToString overrides join localized resource prefixes with the decoded fields for
 * display.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using Intel.Manageability.Cim.Typed;

namespace ManageabilityStack
{
    /// <summary>
    /// Identity of the whole computer system: manufacturer, product, version, serial number and
    /// platform UUID.
    /// </summary>
    public class AmtHardwareComputerSystem
    {
        /// <summary>
        /// Only the byte-record constructor sets this; on the CIM path it stays 0.
        /// </summary>
        private uint StructureVersion; // Version of this structure
        public string Manufacturer;    // Manufacturer of the computer istem
        public string Product;         // Product name, or model number of the system
        public string Version;         // Version of the computer system
        public string SerialNumber;    // Computer system serial number
        public Guid   UUID;            // Universal unique identifier for this system
        /// <summary>
        /// The five classes here carry AssetType values 3 through 7, one per record kind. The field
        /// is a mutable static shared by every instance.
        /// </summary>
        public static uint AssetType = 3;

        /// <summary>
        /// Strings come from the chassis and the UUID from the package. An absent property becomes
        /// String.Empty before filtering, and a missing PlatformGUID leaves UUID as Guid.Empty.
        /// </summary>
        public AmtHardwareComputerSystem(CIM_Chassis chassis, CIM_ComputerSystemPackage package)
        {
            Manufacturer = Utils.FilterStr(chassis.ManufacturerExist ? chassis.Manufacturer : String.Empty);
            Product = Utils.FilterStr(chassis.ModelExist ? chassis.Model : String.Empty);
            Version = Utils.FilterStr(chassis.VersionExist ? chassis.Version : String.Empty);
            SerialNumber = Utils.FilterStr(chassis.SerialNumberExist ? chassis.SerialNumber : String.Empty);
            // A present PlatformGUID goes straight to the Guid constructor, which throws if the
            // value is not in a form it accepts.
            if (package.PlatformGUIDExist) UUID = new Guid(package.PlatformGUID); else UUID = Guid.Empty;
        }

        /// <summary>
        /// Record layout: a uint32 version at offset 0, four 65-byte text slots at 4, 69, 134 and
        /// 199, then 16 GUID bytes at 264. The buffer must hold at least 280 bytes or reads past
        /// the end throw.
        /// </summary>
        public AmtHardwareComputerSystem(byte[] data, int size)
        {
            StructureVersion = BitConverter.ToUInt32(data, 0);
            // The whole slot is decoded, so anything after the text inside the 65 bytes is part of
            // the string handed to Utils.FilterStr.
            Manufacturer = Utils.FilterStr(Encoding.UTF8.GetString(data, 4, 65));
            Product = Utils.FilterStr(Encoding.UTF8.GetString(data, 69, 65));
            Version = Utils.FilterStr(Encoding.UTF8.GetString(data, 134, 65));
            SerialNumber = Utils.FilterStr(Encoding.UTF8.GetString(data, 199, 65));
            // Bytes 264 through 279 are copied out because the Guid byte-array constructor takes
            // exactly 16 bytes. It reads the first three groups in little-endian order.
            byte[] guidData = new byte[16];
            for (int i=0;i<16;i++) 
            {
                guidData[i] = data[264+i];
                UUID = new Guid(guidData);
            }
        }

        /// <summary>
        /// An empty Manufacturer gives a fixed resource string. Otherwise a resource prefix is
        /// followed by the manufacturer name.
        /// </summary>
        public override string ToString()
        {
            if (Manufacturer.Length == 0)
            {
                return Properties.Resources.HW_CS_ToString_0;
            }
            else
            {
                return Properties.Resources.HW_CS_ToString_1 + Manufacturer;
            }
        }
    }

    /// <summary>
    /// Base board identity plus an asset tag and a replaceable flag, with a second flag recording
    /// whether replaceability was reported at all.
    /// </summary>
    public class AmtHardwareBaseBoard
    {
        private uint StructureVersion;  // Version of this structure
        public string Manufacturer;    // Manufacturer
        public string Product;         // Product name, or model number
        public string Version;         // Version
        public string SerialNumber;    // Serial number
        public string AssetTag;        // Asset tag
        public bool Replaceable;
        public bool ReplaceableSpecified;
        public static uint AssetType = 4;

        /// <summary>
        /// Tag goes to Utils.FilterStr without a presence check, while the other strings fall back
        /// to String.Empty when their property is absent.
        /// </summary>
        public AmtHardwareBaseBoard(CIM_Card card)
        {
            Manufacturer = Utils.FilterStr(card.ManufacturerExist ? card.Manufacturer : String.Empty);
            Product = Utils.FilterStr(card.ModelExist ? card.Model : String.Empty);
            Version = Utils.FilterStr(card.VersionExist ? card.Version : String.Empty);
            SerialNumber = Utils.FilterStr(card.SerialNumberExist ? card.SerialNumber : String.Empty);
            AssetTag = Utils.FilterStr(card.Tag);
            // Replaceable ends up false whenever the property is absent. ReplaceableSpecified
            // keeps the presence, so a consumer can tell a reported false from no report.
            Replaceable = card.ReplaceableExist ? card.Replaceable : card.ReplaceableExist;
            ReplaceableSpecified = card.ReplaceableExist;
        }

        /// <summary>
        /// Record layout: a uint32 version at 0, five 65-byte text slots at 4, 69, 134, 199 and
        /// 264, then a flag byte at 329. The buffer needs at least 330 bytes.
        /// </summary>
        public AmtHardwareBaseBoard(byte[] data, int size)
        {
            StructureVersion = BitConverter.ToUInt32(data, 0);
            Manufacturer = Utils.FilterStr(Encoding.UTF8.GetString(data, 4, 65));
            Product = Utils.FilterStr(Encoding.UTF8.GetString(data, 69, 65));
            Version = Utils.FilterStr(Encoding.UTF8.GetString(data, 134, 65));
            SerialNumber = Utils.FilterStr(Encoding.UTF8.GetString(data, 199, 65));
            AssetTag = Utils.FilterStr(Encoding.UTF8.GetString(data, 264, 65));
            Replaceable = (data[329] != 0);
            // The byte record always carries the flag byte, so the value counts as specified on
            // this path.
            ReplaceableSpecified = true;
        }

        public override string ToString()
        {
            return Properties.Resources.HW_BB_ToString + Manufacturer;
        }
    }

    /// <summary>
    /// Processor socket and chip details, with enums for status, type, family and upgrade method.
    /// </summary>
    public class AmtHardwareProcessor
    {
        #region Constants

        /// <summary>
        /// Defined codes are 0 through 4 and 7. A cast from raw data keeps any other value as a
        /// plain number instead of failing.
        /// </summary>
        public enum AtmProcessorStatus //Attribute: CPUStatus
        {
            UNKNOWN = 0,
            ENABLED = 1,
            DISABLED_BY_USER = 2,
            DISABLED_BY_BIOS = 3,
            WAITING_TO_BE_ENABLED = 4,
            OTHER = 7
        }

        public enum AtmProcessorType
        {
            OTHER = 1,
            UNKNOWN = 2,
            CENTRAL = 3,
            MATH = 4,
            DSP = 5,
            VIDEO = 6
        }

        /// <summary>
        /// Codes are mostly decimal, but ITANIUM is written in hex: 0x82 is 130.
        /// </summary>
        public enum AtmProcessorFamily //Attribute:Family
        {
            OTHER = 1,
            UNKNOWN = 2,
            I8086 = 3,
            I80286 = 4,
            INTEL_386 = 5,
            INTEL_486 = 6,
            I8087 = 7,
            I80287 = 8,
            I80387 = 9,
            I80487 = 10,
            PENTIUM = 11,
            PENTIUM_PRO = 12,
            PENTIUM_II = 13,
            PENTIUM_MMX_TECHNOLOGY = 14,
            CELERON = 15,
            PENTIUM_II_XEON = 16,
            PENTIUM_III = 17,
            ITANIUM = 0x82,
            PENTIUM_III_XEON = 176,
            PENTIUM_III_SPEEDSTEP_TECHNOLOGY = 177,
            PENTIUM_4 = 178,
            XEON = 179,
            XEON_MP = 181,
            ITANIUM_2 = 184,
            PENTIUM_M = 185,
            CELERON_D = 186,
            PENTIUM_D = 187,
            PENTIUM_EE = 188,
            CORE_SOLO = 189,
        }

        public enum AtmProcessorUpgrade //Attribute: UpgradeMethod 
        {
            OTHER = 1,
            UNKNOWN = 2,
            DAUGHTER_BOARD = 3,
            ZIF_SOCKET = 4,
            REPLACEABLE_PIGGYBACK = 5,
            NONE = 6,
            LIF_SOCKET = 7,
            SLOT_1 = 8,
            SLOT_2 = 9,
            SOCKET_370 = 10,
            SLOT_M = 12,
            SOCKET_423 = 13,
            SOCKET_478 = 15
        }
        #endregion

        private uint StructureVersion;  // Version of this structure
        public ulong ID;                   // For Intel x86 processors, this is the processors CPUID instruction results
        public ushort MaxSocketSpeed;      // Maximum speed in MHz, supported by the socket's processor
        public ushort CurrentSpeed;        // Speed for the current processor, in Mhz (0 if unpopulated)
        public AtmProcessorStatus Status;  //CPU's current operational state.
        public AtmProcessorType Type;      //Enumerated type indicating the processor's capabilities
        public AtmProcessorFamily Family;  //Processor family the processor belongs to.
        public AtmProcessorUpgrade UpgradeInformation; //Processor upgrade method
        public bool SocketPopulated;       // True if a processor is plugged into the socket
        public string SocketDesignation;   // Name of the socket where this processor resides
        public string Manufacturer;        // Manufacturer
        public string Version;             // Version string for this processor
        public string Role;                // Processor role: Central, DSP, Video, etc
        public static uint AssetType = 5;

        /// <summary>
        /// Optional CIM properties default to 0, null or UNKNOWN. Type is always UNKNOWN,
        /// SocketPopulated always true and SocketDesignation always null on this path. Manufacturer
        /// and Version are read only when chip is non-null; otherwise they stay null.
        /// </summary>
        public AmtHardwareProcessor(CIM_Processor proc, CIM_Chip chip)
        {
            ID                  = proc.UniqueIDExist ? Convert.ToUInt64(proc.UniqueID) : 0;
            // The ushort cast keeps only the low 16 bits in an unchecked context, so 70000 would
            // become 4464.
            MaxSocketSpeed      = proc.MaxClockSpeedExist ? (ushort)proc.MaxClockSpeed : (ushort)0;
            CurrentSpeed        = proc.CurrentClockSpeedExist ? (ushort)proc.CurrentClockSpeed : (ushort)0;
            Status              = (AtmProcessorStatus)(proc.CPUStatusExist ? proc.CPUStatus : (int)AtmProcessorStatus.UNKNOWN);
            Type                = AtmProcessorType.UNKNOWN;
            Role                = proc.RoleExist ? proc.Role : null;
            Family              = (AtmProcessorFamily)(proc.FamilyExist ? proc.Family : (int)AtmProcessorFamily.UNKNOWN);
            UpgradeInformation = (AtmProcessorUpgrade)(proc.UpgradeMethodExist ? proc.UpgradeMethod : (int)AtmProcessorUpgrade.UNKNOWN);
            SocketPopulated     = true;
            SocketDesignation   = null;
            if (chip != null)
            {
                Manufacturer        = chip.ManufacturerExist ? chip.Manufacturer : null;
                Version             = chip.VersionExist ? chip.Version : null;
            }
        }

        /// <summary>
        /// Record layout: a uint32 version at 0, an 8-byte ID at 4, ushort speeds at 12 and 14,
        /// one-byte codes at 16 through 19, a populated flag at 20, and 65-byte text slots at 21,
        /// 86 and 151. The buffer needs at least 216 bytes. Role is not set on this path and stays
        /// null.
        /// </summary>
        public AmtHardwareProcessor(byte[] data, int size)
        {
            StructureVersion   = BitConverter.ToUInt32(data, 0);
            ID                 = BitConverter.ToUInt64(data, 4);
            MaxSocketSpeed     = BitConverter.ToUInt16(data, 12);
            CurrentSpeed       = BitConverter.ToUInt16(data, 14);
            // Each code is one byte cast to its enum, so undefined codes survive as numbers.
            Status             = (AtmProcessorStatus)               data[16];
            Type               = (AtmProcessorType)                 data[17];
            Family             = (AtmProcessorFamily)               data[18];
            UpgradeInformation = (AtmProcessorUpgrade)              data[19];
            SocketPopulated    = (data[20] != 0);
            SocketDesignation  = Utils.FilterStr(Encoding.UTF8.GetString(data,21,65));
            Manufacturer       = Utils.FilterStr(Encoding.UTF8.GetString(data,86,65));
            Version            = Utils.FilterStr(Encoding.UTF8.GetString(data,151,65));
        }

        public override string ToString()
        {
            return Properties.Resources.HW_Processor_ToString + Manufacturer;
        }
    }

    /// <summary>
    /// Memory module description with size normalized to kilobytes, decoded type-detail flags and
    /// an optional list of operational states.
    /// </summary>
    public class AmtHardwareMemoryModule
    {
        #region Constants

        public enum AmtMemoryFormFactor //Attribute: FormFactor
        {
            OTHER = 1,
            UNKNOWN = 2,
            SIMM = 3,
            SIP = 4,
            CHIP = 5,
            DIP = 6,
            ZIP = 7,
            PROPRIETARY = 8,
            DIMM = 9,
            TSOP = 10,
            ROW_OF_CHIPS = 11,
            RIMM = 12,
            SODIMM = 13,
            SRIMM = 14
        }

        public enum AmtMemoryStatus //Attribute: CIM_ManagedSystemElement.OperationalStatus
        {
            UNKNOWN = 0,
            OTHER = 1,
            OK = 2,
            DEGRADED = 3,
            STRESSED = 4,
            PREDICTIVE_FAILURE = 5,
            ERROR = 6,
            NONRECOVERABLE_ERROR = 7,
            STARTING = 8,
            STOPPING = 9,
            STOPPED = 10,
            IN_SERVICE = 11,
            NO_CONTACT = 12,
            LOST_COMMUNICATION = 13,
            ABORTED = 14,
            DORMANT = 15,
            SUPPORTING_ENTITY_IN_ERROR = 16,
            COMPLETED = 17,
            POWER_MODE = 18
        }

        /// <summary>
        /// This numbering is the one stored in Type. The CIM constructor casts into it directly,
        /// and the byte-record constructor maps into it from AmtMemoryTypeSoap.
        /// </summary>
        public enum AmtMemoryType //Attribute: MemoryType
        {
            UNKNOWN = 0,
            OTHER = 1,
            DRAM = 2,
            SynchronousDRAM = 3,
            CacheDRAM = 4,
            EDO = 5,
            EDRAM = 6,
            VRAM = 7,
            SRAM = 8,
            RAM = 9,
            ROM = 10,
            FLASH = 11,
            EEPROM = 12,
            FEPROM = 13,
            EPROM = 14,
            CDRAM = 15,
            ThreeDRAM = 16,
            SDRAM = 17,
            SGRAM = 18,
            RDRAM = 19,
            DDR = 20,
            DDR2 = 21,
            BRAM = 22,
            FBDIMM = 23,
            DDR3 = 24,
            FBD2 = 25
        }

        /// <summary>
        /// Numbering of the type byte in the binary record. From EDRAM through DDR2, each value is
        /// exactly 2 less than the same-named AmtMemoryType member.
        /// </summary>
        public enum AmtMemoryTypeSoap //Attribute: MemoryType
        {
            OTHER = 1,
            UNKNOWN = 2,
            DRAM = 3,
            EDRAM = 4,
            VRAM = 5,
            SRAM = 6,
            RAM = 7,
            ROM = 8,
            FLASH = 9,
            EEPROM = 10,
            FEPROM = 11,
            EPROM = 12,
            CDRAM = 13,
            ThreeDRAM = 14,
            SDRAM = 15,
            SGRAM = 16,
            RDRAM = 17,
            DDR = 18,
            DDR2 = 19
        }


        /// <summary>
        /// Each member is a single bit. Set bits with no member here (1, 8192, 16384 and 32768)
        /// format as numbers when cast and turned into text.
        /// </summary>
        enum MemoryTypeDetail 
        { 
          Other            =   2, 
          Unknown          =   4, 
          FastPaged        =   8, 
          StaticColumn     =  16, 
          PseudoStatic     =  32, 
          RAMBUS           =  64, 
          Synchronous      = 128, 
          CMOS             = 256, 
          EDO              = 512, 
          WindowDRAM       = 1024, 
          CacheDRAM        = 2048, 
          NonVolatile      = 4096 
        }
        #endregion

        private uint StructureVersion;  // Version of this structure
        /// <summary>
        /// Only the byte-record path uses this. The code treats bit 15 set as "the low 15 bits are
        /// kilobytes" and bit 15 clear as "the low 15 bits are megabytes".
        /// </summary>
        private ushort ReportedSize;    // Memory size in MB, bit 15 indicates whether the rest of the bits reflect Megabytes (0) or Kilobytes
        /// <summary>
        /// Both constructors leave Size in kilobytes, and the size-text properties rely on that.
        /// </summary>
        public ulong Size;              // Memory size in KB, 0 if no memory size is installed
        public AmtMemoryFormFactor FormFactor;   // Memory form factor
        public AmtMemoryType Type;      // Memory type
        public ushort TypeDetail;       // Additional details about memory type
        public string TypeDetailStr;    // Additional details about memory type
        public uint Speed;              // Memory speed in MHz
        public string Manufacturer;     // Memory manufacturer
        public string SerialNumber;     // Memory serial number
        public string AssetTag;         // Memory asset tag
        public string PartNumber;       // Manufacturer's part number for this memory module
        public AmtMemoryStatus[] Status = null;    // Operational status
        public static uint AssetType = 6;

        /// <summary>
        /// CIM Capacity is divided by 1024, so 8589934592 gives 8388608 KB. FormFactor and
        /// MemoryType are cast directly, so the CIM codes are taken in AmtMemoryType numbering.
        /// </summary>
        public AmtHardwareMemoryModule(CIM_PhysicalMemory memory)
        {
            Size         = memory.Capacity / 1024;
            FormFactor   = (AmtMemoryFormFactor)memory.FormFactor;
            Type         = (AmtMemoryType)   memory.MemoryType;
            // With TypeDetail fixed at 0 here, the loop below finds no bits and TypeDetailStr
            // stays empty on this path.
            TypeDetail   = 0;
            Speed        = memory.Speed;
            Manufacturer = Utils.FilterStr(memory.ManufacturerExist ? memory.Manufacturer : String.Empty);
            SerialNumber = Utils.FilterStr(memory.SerialNumberExist ? memory.SerialNumber : String.Empty);
            AssetTag     = Utils.FilterStr(memory.Tag);
            PartNumber   = Utils.FilterStr(memory.PartNumberExist ? memory.PartNumber : String.Empty);

            TypeDetailStr = "";
            // i takes the values 1, 2, 4 and so on up to 32768, testing 16 bits, and stops after
            // 32768 because it exceeds 30000. For example, TypeDetail 130 (bits 2 and 128) yields
            // "Other, Synchronous".
            int i = 1;
            while (true)
            {
                if ((TypeDetail & i) != 0)
                {
                    var val = (MemoryTypeDetail)i;
                    if (TypeDetailStr.Length != 0) TypeDetailStr += ", ";
                    TypeDetailStr += val.ToString();
                }
                if (i > 30000) break;
                i *= 2;
            }

            // Status stays null when OperationalStatus is absent. Otherwise each ushort is cast to
            // AmtMemoryStatus in order.
            ArrayList arr = new ArrayList();
            if (memory.OperationalStatusExist)
            {
                foreach (ushort s in memory.OperationalStatus)
                {
                    arr.Add((AmtMemoryStatus)s);
                }
                Status = (AmtMemoryStatus[])arr.ToArray(typeof(AmtMemoryStatus));
            }
        }

        /// <summary>
        /// Record layout: a uint32 version at 0, a ushort size at 4, form factor and type bytes at
        /// 6 and 7, a ushort detail at 8, a ushort speed at 10, and 65-byte text slots at 12, 77,
        /// 142 and 207. The buffer needs at least 272 bytes.
        /// </summary>
        public AmtHardwareMemoryModule(byte[] data, int size)
        {
            StructureVersion    = BitConverter.ToUInt32(data, 0);
            ReportedSize        = BitConverter.ToUInt16(data, 4);
            FormFactor          = (AmtMemoryFormFactor)data[6];
            AmtMemoryTypeSoap t = (AmtMemoryTypeSoap)  data[7];
            TypeDetail          = BitConverter.ToUInt16(data, 8);
            Speed               = BitConverter.ToUInt16(data, 10);
            Manufacturer        = Utils.FilterStr(Encoding.UTF8.GetString(data, 12, 65));
            SerialNumber        = Utils.FilterStr(Encoding.UTF8.GetString(data, 77, 65));
            AssetTag            = Utils.FilterStr(Encoding.UTF8.GetString(data, 142, 65));
            PartNumber          = Utils.FilterStr(Encoding.UTF8.GetString(data, 207, 65));

            Type                = AmtMemoryType.UNKNOWN;
            // Tracing the mapping: Soap DDR2 (19) plus 2 gives 21, which is AmtMemoryType.DDR2.
            // OTHER and DRAM map by name. Soap UNKNOWN (2) and any code outside 1 through 19 leave
            // Type as UNKNOWN.
            if (t >= AmtMemoryTypeSoap.EDRAM && t <= AmtMemoryTypeSoap.DDR2) Type = (AmtMemoryType)(t + 2); else
                if (t == AmtMemoryTypeSoap.OTHER) Type  = AmtMemoryType.OTHER; else
                    if (t == AmtMemoryTypeSoap.DRAM) Type   = AmtMemoryType.DRAM;

            // For example, 0x8200 has bit 15 set and gives 512 KB, while 0x0400 has it clear and
            // gives 1024 MB, stored as 1048576 KB.
            if ((ReportedSize & 0x8000) != 0)
            {
                Size = (ulong)(ReportedSize & 0x7FFF);
            }
            else
            {
                Size = (ulong)(ReportedSize & 0x7FFF) * 1024;
            }

            // This is the same 16-bit scan as the CIM constructor. It ends with return because
            // nothing follows it.
            TypeDetailStr = "";
            int i = 1;
            while (true)
            {
                if ((TypeDetail & i) != 0)
                {
                    var val = (MemoryTypeDetail)i;
                    if (TypeDetailStr.Length != 0) TypeDetailStr += ", ";
                    TypeDetailStr += val.ToString();
                }
                if (i > 30000) return;
                i *= 2;
            }
        }

        /// <summary>
        /// Long-form size text. Size is cast to uint, keeping its low 32 bits, then divided by 1024
        /// while it is 2048 or more, so each unit shows up to 2047. For example, 4194304 KB becomes
        /// 4096 MB, then 4 GB. A size of 0 gives the NONE resource.
        /// </summary>
        public string MaxMediaSizeLStr
        {
            get
            {
                uint i = (uint)Size;
                if (i == 0) return Properties.Resources.HW_Memory_LString_NONE;
                if (i < 2048) return i + Properties.Resources.HW_Memory_LString_KB;
                i /= 1024;
                if (i < 2048) return i + Properties.Resources.HW_Memory_LString_MB;
                i /= 1024;
                if (i < 2048) return i + Properties.Resources.HW_Memory_LString_GB;
                i /= 1024;
                return i + Properties.Resources.HW_Memory_LString_TB;
            }
        }

        /// <summary>
        /// Same thresholds and division as the long form, with short unit resources. ToString uses
        /// this form.
        /// </summary>
        public string MaxMediaSizeSStr
        {
            get
            {
                uint i = (uint)Size;
                if (i == 0) return Properties.Resources.HW_Memory_SString_NONE;
                if (i < 2048) return i + Properties.Resources.HW_Memory_SString_KB;
                i /= 1024;
                if (i < 2048) return i + Properties.Resources.HW_Memory_SString_MB;
                i /= 1024;
                if (i < 2048) return i + Properties.Resources.HW_Memory_SString_GB;
                i /= 1024;
                return i + Properties.Resources.HW_Memory_SString_TB;
            }
        }

        /// <summary>
        /// A zero Size gives a fixed resource. Otherwise the output is a prefix, the short size
        /// text, a space and the Type enum name.
        /// </summary>
        public override string ToString()
        {
            if (Size == 0)
            {
                return Properties.Resources.HW_Memory_ToString_0;
            }
            else
            {
                return Properties.Resources.HW_Memory_ToString_1 + MaxMediaSizeSStr + " " + Type.ToString();
            }
        }
    }

    /// <summary>
    /// PCI device identity: vendor, device, revision, class bytes, subsystem IDs and location, plus
    /// names looked up from the vendor and device IDs.
    /// </summary>
    public class AmtHardwareModule
    {
        /// <summary>
        /// The programming interface, subclass and base class bytes of the PCI class code. They
        /// default to 0 until a constructor sets them.
        /// </summary>
        public byte ProgIf = 0;
        public byte Subclass = 0;
        public byte Baseclass = 0;
        public ushort DeviceLocation = 0;

        private uint StructureVersion;  // Version of this structure
        public ushort VendorID;         // PCI vendor ID
        public string VendorIdStr;      // Resolved string description for the vendor ID
        public ushort DeviceID;         // PCI device ID
        public string DeviceIdStr;      // Resolved string description for the device ID
        public bool DeviceIdStrFound;   // TRUE if the device ID was found in the PCI table, FALSE if the ID is reporte as unknown.
        public byte RevisionID;         // PCI device revision ID
        public ushort SubvendorID;      // PCI subvendor ID, 0 if not applicable
        public ushort SubsystemID;      // PCI subsystem ID, 0 if not applicable

        /// <summary>
        /// Thirteen localized type names at indexes 0 through 12, read from resources each time an
        /// instance is created.
        /// </summary>
        private string[] PciDeviceTypeStrings = {
                                                    Properties.Resources.HW_PCI_Type_0,
                                                    Properties.Resources.HW_PCI_Type_1,
                                                    Properties.Resources.HW_PCI_Type_2,
                                                    Properties.Resources.HW_PCI_Type_3,
                                                    Properties.Resources.HW_PCI_Type_4,
                                                    Properties.Resources.HW_PCI_Type_5,
                                                    Properties.Resources.HW_PCI_Type_6,
                                                    Properties.Resources.HW_PCI_Type_7,
                                                    Properties.Resources.HW_PCI_Type_8,
                                                    Properties.Resources.HW_PCI_Type_9,
                                                    Properties.Resources.HW_PCI_Type_10,
                                                    Properties.Resources.HW_PCI_Type_11,
                                                    Properties.Resources.HW_PCI_Type_12
                                                };
        public static uint AssetType = 7;

        /// <summary>
        /// DeviceID is taken from the device's PCI device ID and used for the name lookup.
        /// </summary>
        public AmtHardwareModule(AMT_PCIDevice device)
        {
            VendorID = device.VendorID;
            DeviceID = device.PCIDeviceID;
            RevisionID = device.RevisionID;
            ProgIf = device.ProgIf;
            Subclass = device.Subclass;
            Baseclass = device.ClassCode;
            SubvendorID = device.SubsystemVendorID;
            SubsystemID = device.SubsystemID;
            DeviceLocation = device.DeviceLocation;
            // Utils.GetPciDevice fills both name strings through out parameters and returns
            // whether the device was found. ToString chooses its format from that result.
            DeviceIdStrFound = Utils.GetPciDevice(VendorID, DeviceID, out VendorIdStr, out DeviceIdStr);
        }

        /// <summary>
        /// Record layout: a uint32 version at 0, ushort vendor and device IDs at 4 and 6, single
        /// bytes for revision, interface, subclass and base class at 8 through 11, then ushorts at
        /// 12, 14 and 16. The buffer needs at least 18 bytes.
        /// </summary>
        public AmtHardwareModule(byte[] data, int size)
        {
            StructureVersion   = BitConverter.ToUInt32(data, 0);
            VendorID           = BitConverter.ToUInt16(data, 4);
            DeviceID           = BitConverter.ToUInt16(data, 6);
            RevisionID         = data[8];
            ProgIf             = data[9];
            Subclass           = data[10];
            Baseclass          = data[11];
            SubvendorID        = BitConverter.ToUInt16(data, 12);
            SubsystemID        = BitConverter.ToUInt16(data, 14);
            DeviceLocation     = BitConverter.ToUInt16(data, 16);
            DeviceIdStrFound   = Utils.GetPciDevice(VendorID, DeviceID, out VendorIdStr, out DeviceIdStr);
        }

        /// <summary>
        /// A found device shows as "vendor - device". Otherwise a resource prefix is followed by
        /// the vendor name alone.
        /// </summary>
        public override string ToString()
        {
            if (DeviceIdStrFound)
            {
                return VendorIdStr + " - " + DeviceIdStr;
            }
            else
            {
                return Properties.Resources.HW_Module_ToString + VendorIdStr;
            }
        }
    }
}
