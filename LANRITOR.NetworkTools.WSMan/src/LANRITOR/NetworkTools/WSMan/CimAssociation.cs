/*
 * Holds a named CIM association with optional antecedent and dependant members and renders it as
 * text.
 */
using LANRITOR.NetworkTools.Wmi;
using System.Security.Cryptography.X509Certificates;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Represents a CIM Association definition.
    /// </summary>
    public class CimAssociation
    {
        /// <summary>
        /// Gets the name of the Association represented in the CIM model.
        /// </summary>
        public string Name {get; private set;}


        public CimAssociationMember Antecedent {get; set;}
        public CimAssociationMember Dependant {get;set;}

        public CimAssociation(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The name is always written first; each member that is set adds its own line, e.g.
            // only Antecedent set gives "Association Name(X)" then "Antecedent " followed by that
            // member's text, and a null member is omitted.
            builder.Append(string.Format("Association Name({0})", Name));
            if (Antecedent != null) { builder.AppendLine(); builder.Append(string.Format("Antecedent {0}", Antecedent.ToString())); }
            if (Dependant != null) { builder.AppendLine(); builder.Append(string.Format("Dependant {0}", Dependant.ToString())); }
            return builder.ToString();
        }
    }
}
