// Stand-in for ReactiveUI.Fody's weaver: [Reactive] auto-property setters call IReactiveObjectExtensions.RaiseAndSetIfChanged.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Rewrites the setter of each auto-property marked [Reactive] so that it passes this, the backing
/// field's address, the new value and the property name to the four-parameter RaiseAndSetIfChanged
/// and drops its result. A property is reported as an error and left unwoven if its type neither
/// derives from ReactiveObject nor declares IReactiveObject, or if it has no backing field or no
/// setter.
/// </summary>
public class ModuleWeaver : BaseModuleWeaver
{
    const string AttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override bool ShouldCleanReference => false;

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "mscorlib";
        yield return "netstandard";
        yield return "ReactiveUI";
    }

    public override void Execute()
    {
        MethodReference raise = null;
        foreach (var type in ModuleDefinition.GetTypes())
        foreach (var property in type.Properties.Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == AttributeName)))
        {
            if (!IsReactiveObject(type))
            {
                WriteError($"{type.FullName}.{property.Name}: [Reactive] needs a type deriving from ReactiveObject or implementing IReactiveObject.");
                continue;
            }
            var field = BackingField(property);
            if (field == null || property.SetMethod == null)
            {
                WriteError($"{type.FullName}.{property.Name}: [Reactive] needs an auto-property with a setter.");
                continue;
            }
            if (raise == null)
                raise = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions").Methods
                    .Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4));

            TypeReference self = type;
            FieldReference fieldRef = field;
            if (type.HasGenericParameters)
            {
                var instance = new GenericInstanceType(type);
                foreach (var gp in type.GenericParameters) instance.GenericArguments.Add(gp);
                self = instance;
                fieldRef = new FieldReference(field.Name, field.FieldType, instance);
            }
            var call = new GenericInstanceMethod(raise);
            call.GenericArguments.Add(self);
            call.GenericArguments.Add(property.PropertyType);

            var body = property.SetMethod.Body;
            body.Instructions.Clear();
            body.ExceptionHandlers.Clear();
            body.Variables.Clear();
            var il = body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, fieldRef);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
            property.SetMethod.DebugInformation.SequencePoints.Clear();
        }
    }

    static FieldDefinition BackingField(PropertyDefinition property) =>
        property.DeclaringType.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");

    static bool IsReactiveObject(TypeDefinition type)
    {
        for (var t = type; t != null; t = t.BaseType?.Resolve())
        {
            if (t.FullName == "ReactiveUI.ReactiveObject") return true;
            if (t.Interfaces.Any(i => i.InterfaceType.FullName == "ReactiveUI.IReactiveObject")) return true;
        }
        return false;
    }
}
