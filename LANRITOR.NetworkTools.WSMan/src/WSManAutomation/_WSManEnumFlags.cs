/*
 * Enumeration flag bits. Several names share the value 0 as defaults, so one return choice, one
 * hierarchy choice and one association choice combine with bitwise OR.
 */
namespace WSManAutomation {
    using System.Runtime.InteropServices;

    [TypeIdentifier("f010be25-296d-4036-980f-5a0669a17577", "WSManAutomation._WSManEnumFlags")]
    public enum _WSManEnumFlags {
        WSManFlagNonXmlText = 1,
        WSManFlagReturnObject = 0,
        WSManFlagReturnEPR = 2,
        WSManFlagReturnObjectAndEPR = 4,
        WSManFlagHierarchyDeep = 0,
        WSManFlagHierarchyShallow = 0x20,
        WSManFlagHierarchyDeepBasePropsOnly = 0x40,
        WSManFlagAssociatedInstance = 0,
        WSManFlagAssociationInstance = 0x80
    }
}
