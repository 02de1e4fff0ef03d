using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LANRITOR.Sdk.Input;
using ParameterType = LANRITOR.Sdk.Configuration.ParameterType;

namespace LANRITOR.Sdk.Configuration
{
  /// <summary>
  /// Legacy wrapper that converts ParameterDefinition lists into the input field definitions held
  /// by the base class, and records the levels the group may be configured at.
  /// </summary>
  [Serializable]
  [Obsolete("Use ConfigurationGroupDefinition")]
  public sealed class ParameterGroupDefinition : InputFieldDefinitionGroup
  {
    /// <summary>
    /// Every constructor chains to the one taking three bools, whose body always sets this field,
    /// so the initializer value never survives construction.
    /// </summary>
    private readonly OwnershipLevel _ownershipLevels = OwnershipLevel.None;

    /// <summary>
    /// Not compliant with new configuration group design and Mixed Configuration requirements
    /// </summary>
    public List<ParameterDefinition> ParameterDefintions
    {
      // Rebuilt from UserParameters on every read into a new list of new objects, so changes to
      // the returned list do not reach the group.
      get { return this.ToLegacyParameterList(); }
    }


    /// <summary>
    /// Not compliant with new configuration group design and Mixed Configuration requirements
    /// </summary>
    public OwnershipLevel OwnershipLevels
    {
      // Combination of MultiSite, Site and Device, e.g. Site | Device gives 6.
      get { return this._ownershipLevels; }
    }

    /// <summary>
    /// Create a parameter group definition.
    /// </summary>
    /// <param name="groupKey">The key to name this parameter group.</param>
    /// <param name="groupLabel">The text that is displayed as the title for the group.</param>
    /// <param name="instructions">Instructions that help the user decide what the parameters are for and possibly what value to set them to.</param>
    /// <param name="parameterDefinitions">A collection of parameter definitions.</param>
    public ParameterGroupDefinition(string groupKey, string groupLabel, string instructions, List<ParameterDefinition> parameterDefinitions)
      : this(groupKey, groupLabel, instructions, OwnershipLevel.MultiSite | OwnershipLevel.Site | OwnershipLevel.Device, parameterDefinitions)
    {
    }

    /// <summary>
    /// Create a paramater group definition
    /// </summary>
    /// <param name="groupKey">Group Key</param>
    /// <param name="groupLabel">Group Label</param>
    /// <param name="instructions">Instructions</param>
    /// <param name="parameterDefinitions">List of parameter definitions</param>
    /// <param name="validAtMultiSite">Check if used on Multisite</param>
    /// <param name="validAtSite">Check if used on Site</param>
    /// <param name="validAtDevice">Check if used on Device</param>
    public ParameterGroupDefinition(string groupKey, string groupLabel, string instructions, List<ParameterDefinition> parameterDefinitions, bool validAtMultiSite, bool validAtSite, bool validAtDevice)
      : base(groupKey, groupLabel, instructions, ToUserParameterDefinitions(parameterDefinitions))
    {
      //not required to be a file name, but just make sure someone doesn't try to put a '\' character in here.
      //we use this group key to index a dictionary in some serialization code
      //that code converts the dictionary to a string format we have to share with the LPAgentService
      //that code puts '\' as a delimiter in the format. Don't let them put a delimiter char in the string.
      if (!Regex.IsMatch(groupKey, "^[a-zA-Z][a-zA-Z0-9_]*$"))
      {
        // The pattern requires at least one character, so an empty key is rejected; "Disk_Space1"
        // passes, "1Disk" and "Disk\Space" throw. A null key throws from Regex.IsMatch instead.
        throw new ArgumentException("'groupKey' must start with a letter and can only contain alphanumeric and '_' characters");
      }
      // The base constructor, and with it ToUserParameterDefinitions, has already run, so a null
      // or malformed definition list fails before the key is checked.
      this._ownershipLevels = OwnershipLevel.None;
      // Each flag is added independently; all three false leaves None.
      this._ownershipLevels = validAtMultiSite ? this._ownershipLevels | OwnershipLevel.MultiSite : this._ownershipLevels;
      this._ownershipLevels = validAtSite ? this._ownershipLevels | OwnershipLevel.Site : this._ownershipLevels;
      this._ownershipLevels = validAtDevice ? this._ownershipLevels | OwnershipLevel.Device : this._ownershipLevels;
    }

    /// <summary>
    /// Create a paramater group definition
    /// </summary>
    /// <param name="groupKey">Group Key</param>
    /// <param name="groupLabel">Group Label</param>
    /// <param name="instructions">Instructions</param>
    /// <param name="ownershipLevels">Access level(s) for config group</param>
    /// <param name="parameterDefinitions">List of parameter definitions</param>
    public ParameterGroupDefinition(string groupKey, string groupLabel, string instructions, OwnershipLevel ownershipLevels, List<ParameterDefinition> parameterDefinitions)
      : this(groupKey, groupLabel, instructions, parameterDefinitions, (ownershipLevels & OwnershipLevel.MultiSite) == OwnershipLevel.MultiSite, (ownershipLevels & OwnershipLevel.Site) == OwnershipLevel.Site, (ownershipLevels & OwnershipLevel.Device) == OwnershipLevel.Device)
    {
    }


    /// <summary>
    /// Keeps the input order. A null list throws when the loop starts.
    /// </summary>
    private static InputFieldDefinition[] ToUserParameterDefinitions(List<ParameterDefinition> legacyList)
    {
      var converted = new List<InputFieldDefinition>();

      foreach (var legacyDef in legacyList)
      {
        // The switch covers all three ParameterType members.
        switch (legacyDef.DataType)
        {
          case ParameterType.String:
          case ParameterType.SecureString:
            // SecureString becomes a string field with the secure flag set. A default value that
            // is not a string becomes null.
            converted.Add(new StringFieldDefintion(legacyDef.ParameterKey, legacyDef.ParameterLabel, legacyDef.ToolTip, legacyDef.IsRequired, (legacyDef.DataType == ParameterType.SecureString), (legacyDef.DefaultValue as string)));
            break;
          case ParameterType.Boolean:
            // A null default uses the overload without a default value.
            if (legacyDef.DefaultValue != null)
            {
              // A default that is not a bool throws InvalidCastException here, during
              // construction.
              converted.Add(new BoolFieldDefinition(legacyDef.ParameterKey, legacyDef.ParameterLabel, legacyDef.ToolTip, legacyDef.IsRequired, (bool)legacyDef.DefaultValue));
            }
            else
            {
              converted.Add(new BoolFieldDefinition(legacyDef.ParameterKey, legacyDef.ParameterLabel, legacyDef.ToolTip, legacyDef.IsRequired));
            }
            break;
        }
      }

      return converted.ToArray();
    }
    /// <summary>
    /// Reverse of ToUserParameterDefinitions, used by ParameterDefintions.
    /// </summary>
    private List<ParameterDefinition> ToLegacyParameterList()
    {
      var converted = new List<ParameterDefinition>();

      foreach (var inputFieldDef in this.UserParameters)
      {
        // Fields that are neither string nor bool definitions are left out of the result.
        if (inputFieldDef is StringFieldDefintion)
        {
          var userStringDef = (inputFieldDef as StringFieldDefintion);

          if (userStringDef.IsSecure)
          {
            // Secure entries carry only key, label, type and required flag.
            converted.Add(new ParameterDefinition(userStringDef.Key, userStringDef.Label, ParameterType.SecureString, userStringDef.IsRequired));
          }
          else
          {
            converted.Add(new ParameterDefinition(userStringDef.Key, userStringDef.Label, userStringDef.DefaultValue, userStringDef.ToolTip, ParameterType.String, userStringDef.IsRequired));
          }
        }
        else if (inputFieldDef is BoolFieldDefinition)
        {
          var userBoolDef = (inputFieldDef as BoolFieldDefinition);

          converted.Add(new ParameterDefinition(userBoolDef.Key, userBoolDef.Label, userBoolDef.DefaultValue, userBoolDef.ToolTip, ParameterType.Boolean, userBoolDef.IsRequired));
        }
      }

      return converted;
    }
  }
}
