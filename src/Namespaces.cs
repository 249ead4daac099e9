// Namespaces the scripts name in using directives; the types they held now live in the global
// namespace, so the declarations are empty.
namespace DamageInfo { }
namespace DamageInfo.DamageModifiers { }
namespace TurnBased { }
namespace Types { }
