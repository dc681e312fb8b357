/// <summary>
/// A clothes rack is a cluster row that DragAndDropFromDressRack pulls items from.
/// </summary>
public class ClothesRack : ReceiverCluster
{
}
