using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Misc;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Wpf.Services.File;
using System;
using System.ComponentModel;
using System.Windows;

namespace com.minera.Mvvm.Wpf.Utilities
{
    public static class ViewModelWindowExtensions
    {
        /// <summary>
        /// Joins a window to the view model in its DataContext at the time of the call: the
        /// model's close event closes the window, a closing window asks the model's close command
        /// first, and the model hears of load (navigated to), close (navigated from) and dropped
        /// files. Each part applies only when the model has the matching interface. With
        /// followsActivation the model also hears when the window loses the activation (navigated
        /// from, a new view opened) and gets it back (navigated to), each navigation to paired with
        /// one from.
        /// </summary>
        public static void InitViewModel(this Window w, bool followsActivation = false)
        {
            object model = w.DataContext;

            // Set while the model's own close request runs through Closing, so the model is not
            // asked again; while Closing asks the model, so a close request then only lets that
            // close go on (Close cannot be called while closing); and once the window is closed,
            // so a late request does nothing.
            bool closeRequestedByModel = false;
            bool isAskingModel = false;
            bool isClosed = false;

            IViewModelCloseEvent closeEvent = model as IViewModelCloseEvent;
            if (closeEvent != null)
            {
                closeEvent.OnViewModelClose = delegate
                {
                    if (isClosed || closeRequestedByModel)
                    {
                        return;
                    }

                    closeRequestedByModel = true;

                    if (!isAskingModel)
                    {
                        w.Close();
                        closeRequestedByModel = false;
                    }
                };
            }

            IViewModelCloseCommand closeCommand = model as IViewModelCloseCommand;
            if (closeCommand != null)
            {
                w.Closing += delegate (object sender, CancelEventArgs e)
                {
                    if (closeRequestedByModel)
                    {
                        return;
                    }

                    // The model answers at once; when it must ask the user first it cancels this
                    // close and raises its close event later.
                    ExecuteCloseCommandArgs args = new ExecuteCloseCommandArgs();

                    isAskingModel = true;
                    try
                    {
                        closeCommand.CommandClose.Execute(args);
                    }
                    finally
                    {
                        isAskingModel = false;
                    }

                    e.Cancel = args.CancelClose && !closeRequestedByModel;
                    closeRequestedByModel = false;
                };
            }

            IViewModelNavigatedTo navigatedTo = model as IViewModelNavigatedTo;
            IViewModelNavigatedFrom navigatedFrom = model as IViewModelNavigatedFrom;

            // True from a navigation to the model until the next navigation from it.
            bool isNavigatedTo = false;

            if (navigatedTo != null)
            {
                // A window activated before it has loaded (Activated comes first) or while a
                // dialog opened by a Loaded handler is closing is navigated to only once.
                Action navigateTo = delegate
                {
                    if (!isNavigatedTo && !isClosed)
                    {
                        isNavigatedTo = true;
                        navigatedTo.OnNavigatedTo(NavigationToReason.CurrentViewCreated);
                    }
                };

                w.Loaded += delegate
                {
                    navigateTo();
                };

                if (followsActivation && navigatedFrom != null)
                {
                    // A window this one opens, or another program, takes the activation; when
                    // that window closes, WPF activates its owner again.
                    w.Deactivated += delegate
                    {
                        if (isNavigatedTo && !isClosed)
                        {
                            isNavigatedTo = false;
                            navigatedFrom.OnNavigatedFrom(NavigationFromReason.NewViewOpened);
                        }
                    };

                    w.Activated += delegate
                    {
                        if (w.IsLoaded)
                        {
                            navigateTo();
                        }
                    };
                }
            }

            w.Closed += delegate
            {
                isClosed = true;

                if (navigatedFrom != null)
                {
                    navigatedFrom.OnNavigatedFrom(NavigationFromReason.CurrentViewClosed);
                }
            };

            IViewModelFileDrop fileDrop = model as IViewModelFileDrop;
            if (fileDrop != null)
            {
                w.AllowDrop = true;
                w.Drop += delegate (object sender, DragEventArgs e)
                {
                    // Only files count; each dropped file is passed on in drop order.
                    string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files == null)
                    {
                        return;
                    }

                    foreach (string file in files)
                    {
                        fileDrop.OnFileDrop(new FileReference(file));
                    }
                };
            }
        }
    }
}
