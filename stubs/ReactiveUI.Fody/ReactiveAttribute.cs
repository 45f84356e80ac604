// Stand-in for ReactiveUI.Fody's [Reactive]; the weaver in stubs/ReactiveUI.Fody.Weaver makes marked auto-properties notify.
using System;

namespace ReactiveUI.Fody.Helpers
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute { }
}
