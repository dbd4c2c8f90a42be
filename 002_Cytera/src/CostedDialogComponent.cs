/*
 * Two-button dialog that adds a reference to a cost widget.
 */
using UnityEngine;

public class CostedDialogComponent : TwoButtonConstructedComponent
{
    public CostWidgetAdapter CostWidget;
}
