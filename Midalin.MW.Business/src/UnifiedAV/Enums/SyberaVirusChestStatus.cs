/*
 * Virus chest item states, each with readable text in its Description attribute. DELETE_REQ and
 * RESTORE_REQ are pending states in which the item cannot be changed until another state follows.
 * The two FAILED states record a delete or restore that did not succeed.
 */
using System.Linq;

namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaVirusChestStatus
	{
		[System.ComponentModel.Description("infected file item stored in virus chest")]ACTIVE,
		[System.ComponentModel.Description("infected file marked to be deleted from virus chest (you can't manipulate with this item in this state, you have to wait till different state occurs")]DELETE_REQ,
		[System.ComponentModel.Description("infected file in virus chest which was marked to delete, but the delete process has failed")]DELETE_FAILED,
		[System.ComponentModel.Description("infected file marked to be restore from virus chest back to disk (you can't manipulate with this item in this state, you have to wait till different state occurs)") ] RESTORE_REQ,
		[System.ComponentModel.Description("infected file in virus chest which was marked to restore, but the restore process has failed")] RESTORE_FAILED
	}
}
