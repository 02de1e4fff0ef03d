/*
 * Describes a custom alert as a self-heal flag plus an ordered list of attribute definitions whose
 * names AddAttribute keeps unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Data.DataAccess
{
    public sealed class CustomAlertDefinition
    {
        private bool isSelfHealable;
        private List<CustomAlertAttributeDefinition> alertAttributesDefinitions;

        public bool IsSelfHealable => isSelfHealable;
        public List<CustomAlertAttributeDefinition> AlertAttributesDefinitions => alertAttributesDefinitions;

        public CustomAlertDefinition(bool isSelfHealable)
        {
            this.isSelfHealable = isSelfHealable;
            this.alertAttributesDefinitions = new List<CustomAlertAttributeDefinition>();
        }

        public void AddAttribute(CustomAlertAttributeDefinition alertAttributeDefinition)
        {
            // A null definition is ignored rather than rejected.
            if (alertAttributeDefinition == null)
            {
                return;
            }
            // Names are compared with ordinal, case-sensitive ==, so "Disk" and "disk" both pass;
            // the check applies only here, not to items added straight to the exposed list.
            if (alertAttributesDefinitions.Where(a => a.Name == alertAttributeDefinition.Name).Count() == 0)
            {
                alertAttributesDefinitions.Add(alertAttributeDefinition);
            }
            else
            {
                throw new ArgumentException("Attribute name must be unique");
            }
        }
    }
}
