using System.Runtime.Serialization;

namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// A view model that can be saved with the view state and restored later.
    /// </summary>
    [DataContract]
    public abstract class SerializableBaseViewModel : BaseViewModel, IObjectIdInterface, IObjectSerializingType
    {
        /// <summary>
        /// The key of this object in SharedObjects; null until it is added there.
        /// </summary>
        [DataMember]
        public string ObjectId { get; set; }

        public virtual ObjectSerializingType SerializingType
        {
            get { return ObjectSerializingType.NoSerializing; }
        }

        [OnSerializing]
        private void OnSerializingCallback(StreamingContext context)
        {
            OnSerializing(context);
        }

        [OnDeserialized]
        private void OnDeserializedCallback(StreamingContext context)
        {
            OnDeserialized(context);
        }

        protected virtual void OnSerializing(StreamingContext context)
        {
        }

        protected virtual void OnDeserialized(StreamingContext context)
        {
        }
    }
}
