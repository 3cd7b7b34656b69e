// Stand-in for the phone-service plug-in's helper namespace: the level selection screen names it and uses nothing from it.
namespace P31 { }
