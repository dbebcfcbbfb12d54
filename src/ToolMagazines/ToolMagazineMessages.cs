/*
 * Names eight tool magazine message kinds, valued 0 to 7 in declared order.
 */
using PrideTro.ToolMagazines;

namespace PrideTro.ToolMagazines;

enum ToolMagazineMessages
{
    ToolSelect,
    StandbyNumber,
    ToolImagesIndex,
    ToolPocketList,
    UIRefresh,
    GetToolData,
    CompleteRefresh,
    SpindleData,
}
