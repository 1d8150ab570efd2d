/*
 * Property attribute giving the dictionary key a property maps to, and whether that key may be
 * absent.
 */
namespace Obravel.ClientServerAPI.Operations {
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class ObjectDataMemberAttributeBase : Attribute {
        public ObjectDataMemberAttributeBase() 
        {
        }

        public byte Code { get; set; }
        public bool IsOptional { get; set; }
    }
}
