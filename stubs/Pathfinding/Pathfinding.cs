// Stands in for the A* Pathfinding Project's namespaces Pathfinding and Pathfinding.RVO, which two
// demo scripts (ClickToMove, MoveBetween) only import: one empty placeholder type in each.
namespace Pathfinding
{
    class Placeholder { }
}

namespace Pathfinding.RVO
{
    class Placeholder { }
}
