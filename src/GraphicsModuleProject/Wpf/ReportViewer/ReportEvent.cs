/*
 * Defines a Prism pub-sub event whose payload is an untyped object.
 */
using Prism.Events;
using System;

namespace VELRATOR.GraphicsModuleProject.Wpf.ReportViewer
{
    public class ReportEvent : PubSubEvent<Object>
    {
        public ReportEvent()
        {

        }
    }
}
