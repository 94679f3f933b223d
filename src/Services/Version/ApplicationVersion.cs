/*
 * Gives the Version base a parameterless subtype marked [DataContract] for data-contract
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Services.Version
{
    [DataContract]
    public class ApplicationVersion : Version
    {
        public ApplicationVersion()
            : base()
        {
        }
    }
}
