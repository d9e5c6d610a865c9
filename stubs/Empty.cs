// Stand-ins for TMPro and Steamworks: the scripts only name these namespaces.
namespace TMPro { }
namespace Steamworks { }
