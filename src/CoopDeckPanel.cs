/*
 * A deck panel for cooperative battle that adds nothing to AbstractDeckPanel.
 */
using Niku.Models.Data;

public class CoopDeckPanel : AbstractDeckPanel
{
}
