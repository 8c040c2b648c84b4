// Stand-in: namespaces the game's using directives name, of which nothing is used.
namespace UMP { }
namespace RenleMex.Common { }
namespace AssemblyCSharp { }
