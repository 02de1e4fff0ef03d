namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// MWLinks are objects that represent a link from one page in Service Center 
    /// to another.  These objects can be generated upon request by Service Module 
    /// implementations to provide dynamic linking in service modules.  SMs are 
    /// also capable of linking to custom pages defined within the service module
    /// interface via the LinkFactory class's methods.
    /// </summary>
    public abstract class MWLink : IDisplaytext
    {
        /// <summary>
        /// Creates a new action link object.  It is not expected that this
        /// version of the constructor will be used outside of base classes.
        /// ALL CONSUMING CODE SHOULD CREATE A COMMAND LINK OBJECT OR A
        /// TASK LINT OBJECT.
        /// </summary>
        protected MWLink() { }
    }
}
