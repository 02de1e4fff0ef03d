/*
 * Declares an attribute, allowed only on properties, that carries two strings: a resource file and
 * a target property name. The parameterless constructor leaves both null.
 */
using System;

namespace LANRITOR.Common
{
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalizableConstantAttribute : Attribute 
    {
        string resourceFile;
        public string targetPropertyName;

        public string ResourceFile
        {
            set { resourceFile = value; }
            get { return resourceFile; }
        }
 

        public string TargetPropertyName
        {
            set { targetPropertyName = value; }
            get { return targetPropertyName; }
        }
               
        public LocalizableConstantAttribute()
        {
            resourceFile = null;
            targetPropertyName = null;
        }

        /// <summary>
        /// Both arguments are stored exactly as given, with no null or empty check.
        /// </summary>
        public LocalizableConstantAttribute(string ResourceFile, string TargetPropertyName)
        {
            resourceFile = ResourceFile;
            targetPropertyName = TargetPropertyName;
        }        
       
    }
}
