/*
 * Lets XAML get the array of all values of an enum type, given either as the constructor argument
 * or through EnumType, by returning Enum.GetValues for that type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace GarleVan.Markup;

[MarkupExtensionReturnType(typeof(IEnumerable<Enum>))]
public sealed class EnumValuesExtension : MarkupExtension
{
    public EnumValuesExtension() { }

    public EnumValuesExtension(Type enumType)
    {
        EnumType = enumType;
    }

    [ConstructorArgument("enumType")] public Type EnumType { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return Enum.GetValues(EnumType);
    }
}
