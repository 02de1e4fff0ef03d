/*
 * Entity for one command queued for an agent's device. It holds the status, command text and
 * parameters, creation, start and completion times, result, retry count, optional parent action
 * and service ID, with a link back to the owning VelrarenAgent. ToString renders it over three
 * lines for logs.
 */
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using LANRITOR.Common.VelrarenServices.Enums;
    using System.Text;
    
    public class VelrarenAgentAction
    {
        public int ActionID { get; set; }
        public int DeviceID { get; set; }
        public int Status { get; set; }
        public string Command { get; set; }
        public string CmdParameters { get; set; }
        public System.DateTime CmdCreated { get; set; }
        public Nullable<System.DateTime> CmdStarted { get; set; }
        public Nullable<System.DateTime> CmdCompleted { get; set; }
        public Nullable<int> ResultCode { get; set; }
        public string ResultMessage { get; set; }
        public int Retries { get; set; }
        public Nullable<int> ParentActionID { get; set; }
        public int ServiceID { get; set; }
    
        public virtual VelrarenAgent VelrarenAgent { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Casting ServiceID to the ServiceID enum prints the member name; a number with no
            // matching member prints as the number itself.
            sb.AppendLine(
                 String.Format("ActionID({0}) Service({1}) DeviceID({2}) Status({3}) Retries({4})",
                this.ActionID, (ServiceID)this.ServiceID, this.DeviceID, this.Status, this.Retries));
            sb.AppendLine(
                String.Format("Command({0}) CmdParameters({1}) resultCode({2}) ResultMessage({3})",
                this.Command, this.CmdParameters, this.ResultCode, this.ResultMessage));
            // Append rather than AppendLine leaves no trailing line break after the third line.
            sb.Append(
                String.Format("CmdCreated({0}) CmdStarted({1}) CmdCompleted({2})",
                this.CmdCreated, this.CmdStarted, this.CmdCompleted));
            return sb.ToString();
        }
    }
}
