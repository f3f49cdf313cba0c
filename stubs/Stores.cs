// Stand-in for the store plugin's namespace (JumpQualityController has `using Stores;` and calls nothing from it).
namespace Stores { }
