// Stand-in for an unknown outside namespace: the settings screen names it and uses nothing from it.
namespace Obvifen { }
