/*
 * A closed set of module kinds. The private constructor allows only the static instances, so two
 * kinds match only when they are the same object, and each kind converts implicitly to its name
 * text.
 */
namespace DorriRo.Core.Module
{
    /// <summary>
    /// A module's kind; its text is the module's region name.
    /// </summary>
    public sealed class ModuleType
    {
        public static readonly ModuleType MapModule = new ModuleType("MapModule");

        public static readonly ModuleType MarkerModule = new ModuleType("MarkerModule");

        private readonly string name;

        private ModuleType(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }

        public static implicit operator string(ModuleType type)
        {
            // A null kind converts to null.
            return type?.name;
        }
    }
}
