// Stand-in for the C-CURE 9000 client component framework: component attributes, bases and executors (the host is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;

namespace SoftwareHouse.CrossFire.Client.Core
{
    // Marks a class of a plug-in assembly as the client component of an object type.
    [AttributeUsage(AttributeTargets.Class)]
    public class ClientComponentAttribute : Attribute
    {
        public ClientComponentAttribute(Type objectType) { ObjectType = objectType; }
        public Type ObjectType { get; }
        public string DefaultVerb { get; set; }
    }

    // Marks the property that hands out a new edit control.
    [AttributeUsage(AttributeTargets.Property)]
    public class ClientComponentEditUIAttribute : Attribute
    {
    }

    // Marks the property that hands out a new view control.
    [AttributeUsage(AttributeTargets.Property)]
    public class ClientComponentViewUIAttribute : Attribute
    {
    }

    public abstract class ClientComponentBase
    {
        // Keyed by the executor's full type name, as components name them when they remove one.
        public Dictionary<string, Executor> Executors { get; } = new Dictionary<string, Executor>();

        public virtual void RegisterExecutors()
        {
            foreach (var e in new Executor[] { new EditExecutor(), new ViewExecutor(), new PopupViewExecutor(), new ViewCurrentTabExecutor() })
                Executors[e.GetType().FullName] = e;
        }

        ClientComponentAttribute Attribute { get { return GetType().GetCustomAttribute<ClientComponentAttribute>(); } }

        public Type ObjectType { get { return Attribute.ObjectType; } }

        public string DefaultVerb { get { return Attribute.DefaultVerb; } }

        public Control CreateEditUI() { return UI(typeof(ClientComponentEditUIAttribute)); }

        public Control CreateViewUI() { return UI(typeof(ClientComponentViewUIAttribute)); }

        Control UI(Type attribute)
        {
            var p = GetType().GetProperties().FirstOrDefault(x => x.IsDefined(attribute));
            return p == null ? null : (Control)p.GetValue(this);
        }

        // Creates every client component of a plug-in assembly and lets it register its executors.
        public static List<ClientComponentBase> LoadAll(Assembly plugIn)
        {
            var list = plugIn.GetTypes().Where(t => t.IsDefined(typeof(ClientComponentAttribute)) && typeof(ClientComponentBase).IsAssignableFrom(t))
                .Select(t => (ClientComponentBase)Activator.CreateInstance(t)).ToList();
            list.ForEach(c => c.RegisterExecutors());
            return list;
        }
    }
}

namespace SoftwareHouse.CrossFire.Client.VideoClientComponents
{
    public abstract class VideoServerClientComponentBase : SoftwareHouse.CrossFire.Client.Core.ClientComponentBase
    {
        // The object type of the cameras that an import puts into the server.
        public abstract Type CameraType { get; }
    }

    public abstract class VideoCameraClientComponentBase : SoftwareHouse.CrossFire.Client.Core.ClientComponentBase
    {
        public abstract Type ServerType { get; }
    }

    // A camera found on a video server by the server editor's import.
    public class SharedVideoCamera
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public VideoCameraType VideoCameraType { get; set; }
    }
}

namespace SoftwareHouse.CrossFire.Client.ClientComponentsFramework
{
    // A verb of a component: the client offers it for the component's objects while it is registered.
    public abstract class Executor
    {
        public abstract string Text { get; }

        // Opens the executor's window for the object and hands it back (null when none opened).
        public abstract Form Execute(SoftwareHouse.CrossFire.Client.Core.ClientComponentBase component, DataServiceObject target);
    }

    public class EditExecutor : Executor
    {
        public override string Text { get { return "Edit"; } }

        public override Form Execute(SoftwareHouse.CrossFire.Client.Core.ClientComponentBase component, DataServiceObject target)
        {
            var form = new SoftwareHouse.CrossFire.Client.Core.FormTemplate(component, target);
            form.Show();
            return form;
        }
    }

    // The view executors open the component's view control in a view window.
    public abstract class ViewExecutorBase : Executor
    {
        public override Form Execute(SoftwareHouse.CrossFire.Client.Core.ClientComponentBase component, DataServiceObject target)
        {
            var view = component.CreateViewUI() as SoftwareHouse.CrossFire.Client.VideoClientComponents.VideoCameraViewControl;
            return view == null ? null : SoftwareHouse.CrossFire.Client.VideoClientComponents.VideoViewView.Open(view, target);
        }
    }

    public class ViewExecutor : ViewExecutorBase
    {
        public override string Text { get { return "View"; } }
    }

    public class PopupViewExecutor : ViewExecutorBase
    {
        public override string Text { get { return "Popup View"; } }
    }

    public class ViewCurrentTabExecutor : ViewExecutorBase
    {
        public override string Text { get { return "View in Current Tab"; } }
    }
}
