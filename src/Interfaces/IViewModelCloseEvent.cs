/*
 * Lets a view model hold a replaceable parameterless callback for closing.
 */
using System;

namespace com.minera.Mvvm.Interfaces
{
    public interface IViewModelCloseEvent
    {
        Action OnViewModelClose { get; set; }
    }
}
