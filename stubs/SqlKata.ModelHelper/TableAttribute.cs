// Stand-in for SqlKata.ModelHelper, which no served package holds: only the attribute that
// WaterRepository.cs puts on WaterDTO, with the one constructor it calls.
namespace SqlKata.ModelHelper;

[AttributeUsage(AttributeTargets.Class)]
public class TableAttribute : Attribute
{
    public TableAttribute(string name) => Name = name;

    public string Name { get; }
}
