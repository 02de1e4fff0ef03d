using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a custom policy instance.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 19.2.11.1.
    /// </remarks>
    public class Policy
    {
        /// <summary>
        /// A policy ID of -1 indicates that the policy does not yet exist in the database.
        /// </summary>
        public const int NewPolicyID = -1;

        /// <summary>
        /// Gets or sets a unique identifier for the policy instance.
        /// </summary>
        /// <remarks>
        /// The policy ID is the the primary key for the database table where 
        /// the policy is saved. Policy objects created with a policy ID equal
        /// to -1 are assumed to be newly created and do not yet exist in the database.
        /// </remarks>
        public int PolicyID { get; set; }

        /// <summary>
        /// Gets whether the policy was newly created and does not yet exist in the database.
        /// </summary>
        /// <remarks>
        /// Policy objects are considered new (and have not yet been saved to the database) when PolicyID is equal to -1.
        /// </remarks>
        public bool IsNew { get { return this.PolicyID == Policy.NewPolicyID; } }

        /// <summary>
        /// Gets or sets the user-friendly name of the policy.
        /// </summary>
        /// <remarks>
        /// The name of the policy is not required to be unique. However,
        /// the name should be descriptive enough that the user can distinguish
        /// between two policies.
        /// </remarks>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets an optional descriptions for the policy.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the user-friendly name of the type of policy.
        /// </summary>
        /// <remarks>
        /// This should match the TypeName of a CustomPolicyDefinition in the schema in order for
        /// this policy to be applicable to a device.
        /// However, K1000 records policies in its database with an int-valued "ScriptID". This int
        /// is—as the name implies—the ID that the K1000 uses to identify a policy type. This ID
        /// was reused as the "PolicyTypeID", which is the type identifier that the SDK uses to
        /// distinguish between custom policy types.
        /// When the custom policy was registered, the TypeName (as we now call it) was treated as
        /// an ID, although it is technically a name. It is a problem that K1000 does not actually
        /// have an ID to identify a custom policy type. This leads to some confusing behavior in
        /// Grid when custom policies are loaded into Torratro. In such cases, certain policies
        /// (like those with no configuration parameters, for example) may not load properly. Also,
        /// the move to using CustomPolicyTypeName instead of PolicyTypeID broke the
        /// ability for AMPs using older versions of the SDK to continue operating with newer
        /// releases of the K1000.
        /// In an effort to continue supporting both old and new APIs, in K1000 version 5.0,
        /// the PolicyTypeID column in the AppliedPolicy table in the database was made
        /// nullable. As a result, K1000 now actually generates its own policy type ID and
        /// uses it moving forward.
        /// </remarks>
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the timestamp for when the policy was first created.
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets a collection of name-value pairs, where the key is the name of a configuration
        /// parameter and the value is the value of that configuration parameter.
        /// </summary>
        /// <remarks>
        /// These configuration parameters are validated during the installation of the AMP and are
        /// guaranteed to be present based on the CustomPolicyDefinition for its parent policy type.
        /// In addition, the values are guaranteed to be provided in the correct format as defined 
        /// in the ConfigurationGroupDefinitions.
        /// Example:
        /// [ "Key1": "Value", "Key2": int, ... ]
        /// </remarks>
        public Dictionary<string, InputFieldResultGroup> ConfigParams { get; set; }

        /// <summary>
        /// Gets or sets a list of policy rules that will be applied to devices.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Each policy rule is used to define a condition that must be met just before a policy is
        /// applied. A policy rule may evaluate to True without requiring the policy to be applied.
        /// That is because policy rule evaluation occurs within the definition of a policy ruleset,
        /// and a policy may be associated with more than one policy ruleset. Only one ruleset needs
        /// to evaluate to True in order for the policy to be applied.
        /// </para>
        /// <para>
        /// PolicyRule objects are deserialized from text strings written into the K1000's database,
        /// and they indicate a Torratro command enumerator (either ScriptApplicationRuleType or
        /// LabelApplicationRuleType) and parameter value (a ScriptID or LabelID). Custom policies
        /// can only be used within the context of the ScriptApplicationRuleType, where the command
        /// enumerator indicates whether the rule should return true if the device has the policy
        /// applied. Rules may be combined using an OR operator or defined to be negated using a
        /// NOT operator. A custom policy may also be specifically excluded from being evaluated in
        /// a given ruleset using a HAS_NOT operator.
        /// </para>
        /// <para>
        /// In the context of an AMP, these rules are used to determine whether the custom policy
        /// should be applied (or violated) by the AMP. If this ComputerSideRule is true, then the
        /// AMP is expected to make the necessary changes on the device associated with this
        /// policy rule to ensure that the policy has been applied. Likewise, if the
        /// ComputerSideRule is false and the custom policy is applied to the device, then the AMP
        /// is expected to make the necessary changes on the device to ensure that the policy has
        /// been removed from the device.
        /// </para>
        /// </remarks>
        public List<PolicyRule> PolicyRules { get; set; }

        /// <summary>
        /// Instantiates an instance of the Policy class.
        /// </summary>
        /// <param name="policyID">A unique identifier for the policy instance.</param>
        /// <param name="name">The user-friendly name of the policy.</param>
        /// <param name="description">An optional descriptions for the policy.</param>
        /// <param name="typeName">The user-friendly name of the type of policy.</param>
        public Policy(int policyID, string name, string description, string typeName)
        {
            this.PolicyID = policyID;
            this.Name = name;
            this.Description = description;
            this.TypeName = typeName;
            this.ConfigParams = new Dictionary<string, InputFieldResultGroup>();
            this.PolicyRules = new List<PolicyRule>();
        }


        /// <summary>
        /// Instantiates an instance of the Policy class.
        /// </summary>
        /// <param name="policyID">A unique identifier for the policy instance.</param>
        /// <param name="name">The user-friendly name of the policy.</param>
        /// <param name="description">An optional descriptions for the policy.</param>
        /// <param name="typeName">The user-friendly name of the type of policy.</param>
        /// <param name="configParams">
        /// A collection of name-value pairs, where the key is the name of a configuration
        /// parameter and the value is the value of that configuration parameter.
        /// </param>
        public Policy(int policyID, string name, string description, string typeName, Dictionary<string, InputFieldResultGroup> configParams) : this(policyID, name, description, typeName)
        {
            this.ConfigParams = new Dictionary<string, InputFieldResultGroup>(configParams);
            this.PolicyRules = new List<PolicyRule>();
        }
    }
}
