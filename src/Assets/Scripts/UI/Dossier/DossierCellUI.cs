/*
 * A dossier grid cell that adds nothing to the base cell behaviour.
 */
using UnityEngine;

public class DossierCellUI : CellUI
{
}
