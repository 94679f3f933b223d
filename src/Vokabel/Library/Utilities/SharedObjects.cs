/*
 * Keeps arbitrary objects in a dictionary under new GUID strings, so they can be referred to later
 * by key. The dictionary is the data contract member, so it is what gets serialized.
 */
using com.minera.Mvvm.Common;
using doCollection = System.Collections.Generic.Dictionary<string, object>;
using System;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    [DataContract]
    public class SharedObjects
    {
        [DataMember]
        private doCollection _Objects;

        public SharedObjects()
        {
            Objects = new doCollection();
        }

        public void Init()
        {

        }

        public string Add(object obj)
        {
            // A fresh GUID for each call, so adding the same object twice gives two keys.
            string lId = System.Guid.NewGuid().ToString();

            Objects[lId] = obj;

            // Objects that implement IObjectIdInterface get their key written back, so they know
            // their own id.
            IObjectIdInterface objectId = obj as IObjectIdInterface;

            if (objectId != null)
            {
                objectId.ObjectId = lId;
            }

            return lId;
        }

        public doCollection Objects
        {
            get
            {
                return _Objects;
            }

            set
            {
                _Objects = value;
            }
        }
    }
}
