/*
 * Describes a configuration group: a group of input fields that also records which ownership
 * levels it applies to and whether values may be inherited from a parent. Every constructor ends
 * in the overload taking a dependency list. That overload hands key, label, instructions,
 * dependencies and fields to the base group and stores the ownership levels.
 */
using System.Collections.Generic;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Configuration
{
    public class ConfigurationGroupDefinition : InputFieldDefinitionGroup
    {
        private readonly OwnershipLevel _ownershipLevels;
        /// <summary>
        /// Starts true, and only the overload taking allowInheritanceFromParent changes it, so
        /// every other constructor leaves inheritance allowed.
        /// </summary>
        private readonly bool _allowInheritanceFromParent = true;

        public OwnershipLevel OwnershipLevels
        {
            get { return _ownershipLevels; }
        }

        public bool AllowInheritanceFromParent
        {
            get { return _allowInheritanceFromParent; }
        }

        public ConfigurationGroupDefinition(string groupKey, string groupLabel, string instructions,
            OwnershipLevel ownershipLevels, bool allowInheritanceFromParent,
            params InputFieldDefinition[] parameters)
            : this(groupKey, groupLabel, instructions, ownershipLevels, new List<InputDependency>(), parameters)
        {
            // Runs after the chained constructors have finished, so it overwrites the true set by
            // the field initializer.
            _allowInheritanceFromParent = allowInheritanceFromParent;
        }

        public ConfigurationGroupDefinition(string groupKey, string groupLabel, string instructions,
            OwnershipLevel ownershipLevels,
            params InputFieldDefinition[] parameters)
            : this(groupKey, groupLabel, instructions, ownershipLevels, new List<InputDependency>(), parameters)
        {

        }

        /// <summary>
        /// With no levels given, the group applies at MultiSite, Site and Device combined as flags.
        /// It chains through the overload above, so its dependencies are an empty list.
        /// </summary>
        public ConfigurationGroupDefinition(string groupKey, string groupLabel, string instructions,
            params InputFieldDefinition[] parameters)
            : this(groupKey, groupLabel, instructions, OwnershipLevel.MultiSite | OwnershipLevel.Site | OwnershipLevel.Device,
            parameters)
        {
        }

        public ConfigurationGroupDefinition(string groupKey, string groupLabel, string instructions, OwnershipLevel ownershipLevels, List<InputDependency> dependencies, params InputFieldDefinition[] parameters)
            : base(groupKey, groupLabel, instructions, dependencies, parameters)
        {
            _ownershipLevels = ownershipLevels;
        }
    }
}
