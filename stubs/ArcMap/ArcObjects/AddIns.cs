// Stand-in for the ArcMap add-in framework (ESRI.ArcGIS.Desktop.AddIns): the base classes the
// add-in derives from, with public entry points the stand-in host calls.
using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StartupObjectAttribute : Attribute
    {
    }

    public abstract class AddInEntryPoint
    {
        protected abstract bool Initialize(object hook);

        protected abstract void Shutdown();

        /// <summary>
        /// Called by the host when it loads the add-in.
        /// </summary>
        public bool Load(object aHook)
        {
            return Initialize(aHook);
        }

        /// <summary>
        /// Called by the host when it unloads the add-in.
        /// </summary>
        public void Unload()
        {
            Shutdown();
        }
    }

    /// <summary>
    /// A toolbar button: the host calls Update before showing it and Click when it is pressed.
    /// </summary>
    public abstract class Button : Framework.ICommand
    {
        public bool Enabled { get; set; } = true;

        protected virtual void OnClick()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        public void Click()
        {
            OnClick();
        }

        public void Update()
        {
            OnUpdate();
        }
    }
}
