/*
 * A shared subject for the widget's open state; late subscribers get no earlier value.
 */
using System.Reactive.Subjects;

namespace Plugin.App.Helpers
{
    public static class RxWindowHelper
    {
        public static readonly ISubject<bool> WidgetOpenStatus = new Subject<bool>();
    }
}
