namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// Define how an object shall be searilized in the setting file
    /// </summary>
    public interface  IObjectSerializingType
    {
        /// <summary>
        /// Read-only and chosen by the implementing object. It decides whether and how the object
        /// is written to the settings file.
        /// </summary>
        ObjectSerializingType SerializingType { get; }
    }

    public enum ObjectSerializingType
    {
        /// <summary>
        /// Do not save this object
        /// </summary>
        NoSerializing,

        /// <summary>
        /// Group the objects by the ViewId. Each ViewId is treated as one global object.
        /// </summary>
        ViewDependent,

        /// <summary>
        /// Only one object will be used. Each instance will share the a global view model.
        /// </summary>
        Global
    }
}
