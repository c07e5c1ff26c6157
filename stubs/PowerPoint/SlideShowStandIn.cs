// Stand-in for a running PowerPoint slide show: a slide number that View.Next() and
// View.Previous() turn. The interfaces are embedded in the tracker's assembly, so they are found
// there by name and served through RealProxy.
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace PowerPoint.SlideShow
{
    public class SlideShowStandIn
    {
        const string InteropNamespace = "Microsoft.Office.Interop.PowerPoint.";
        const string TrackerAssembly = ", ALNOFEN.Kinect.SkeletonTracker";

        public int CurrentSlide { get; private set; }

        /// <summary>
        /// A SlideShowWindow, to hand to GestureHandler.
        /// </summary>
        public object Window { get; private set; }

        public SlideShowStandIn()
        {
            CurrentSlide = 1;
            object view = new InterfaceProxy(InteropNamespace + "SlideShowView", this).GetTransparentProxy();
            Window = new InterfaceProxy(InteropNamespace + "SlideShowWindow", view).GetTransparentProxy();
        }

        class InterfaceProxy : RealProxy
        {
            readonly object _target;

            public InterfaceProxy(string typeName, object target)
                : base(Type.GetType(typeName + TrackerAssembly, true))
            {
                _target = target;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "get_View":
                        result = _target;
                        break;
                    case "Next":
                        ((SlideShowStandIn)_target).CurrentSlide++;
                        break;
                    case "Previous":
                        ((SlideShowStandIn)_target).CurrentSlide--;
                        break;
                    default:
                        throw new NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
