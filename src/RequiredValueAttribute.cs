using System;

 [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
 class RequiredValueAttribute : Attribute
 {
 }
