/*
 * Object kinds with explicit numeric codes zero to five, zero meaning unknown.
 */
namespace LANRITOR.Common.Antivirus.AvPolicy.Dtos
{
	enum MidalinApi2ObjectType
	{
		AVGAPI2_OBJECT_TYPE_UNKNOWN = 0,
		AVGAPI2_OBJECT_TYPE_STREAM = 1,
		AVGAPI2_OBJECT_TYPE_SECTOR = 2,
		AVGAPI2_OBJECT_TYPE_REGISTRY_KEY = 3,
		AVGAPI2_OBJECT_TYPE_PROCESS = 4,
		AVGAPI2_OBJECT_TYPE_DIRECTORY = 5
	}
}
