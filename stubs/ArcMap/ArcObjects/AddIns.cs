// Stand-in for the ArcMap add-in framework (ESRI.ArcGIS.Desktop.AddIns): the base classes the
// add-in derives from, with public entry points the stand-in host calls.
using System;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StartupObjectAttribute : Attribute
    {
    }

    /// <summary>
    /// What the host needs of a command, button or tool, to keep its toolbar button up to date.
    /// </summary>
    public interface IHostedCommand : Framework.ICommand
    {
        bool Enabled { get; }
        void Update();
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
    public abstract class Button : IHostedCommand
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

    /// <summary>
    /// A map tool: the host makes it the current tool when its button is pressed and passes it the
    /// mouse events of the map view.
    /// </summary>
    public abstract class Tool : IHostedCommand
    {
        public class MouseEventArgs
        {
            public int X { get; set; }
            public int Y { get; set; }
        }

        public bool Enabled { get; set; } = true;

        protected virtual void OnMouseDown(MouseEventArgs arg)
        {
        }

        protected virtual void OnUpdate()
        {
        }

        public void MouseDown(int aX, int aY)
        {
            OnMouseDown(new MouseEventArgs { X = aX, Y = aY });
        }

        public void Update()
        {
            OnUpdate();
        }
    }
}
