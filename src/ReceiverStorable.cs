/*
 * Gives a shelf or container fixed slots, one Transform each, in four lists by item size, and
 * places a dropped InteractableStorable in the first free slot of its size. Only one size is held
 * at a time. storedInteractableSize locks to the first item's size and returns to NULL when the
 * count reaches zero. Each stored item records its slot in OrderInReceiver, which
 * OnReleasedStorable uses to free it. An IReceiverStorableEvents listener hears each store and
 * release.
 */
using UnityEngine;
using CalviLioKit;

public class ReceiverStorable : MonoBehaviour, IDragAndDropEvents
{
    [Header("Storage Destinations")]
    public Transform[] destinationsBooks;
    public Transform[] destinationsSmall;
    public Transform[] destinationsMedium;
    public Transform[] destinationsBig;

    [Space(12)]
    [Header("Storage Properties")]
    public float releasePositionInZ;
    public bool isCovered;
    public bool allowExtraLarge;
    public bool useDestinationRotation;

    [Space(12)]
    [Header("Interactables Stored On Start")]
    public InteractableStorable[] interactablesStoredOnStart;

    [Space(12)]
    [Header("Owner Door")]
    public Door ownerDoor;

    [Space(12)]
    [Header("Restrictions")]
    public bool useRestrictions;
    public InteractableType allowedType;

    /// <summary>
    /// NULL means nothing is stored; any other value locks the receiver to that size.
    /// </summary>
    private StorableSize storedInteractableSize;
    private IReceiverStorableEvents eventsReceiver;

    /// <summary>
    /// True means the slot at the same index of the matching destinations array is free; these
    /// arrays are built in Start.
    /// </summary>
    private bool[] availableSpacesBooks;
    private bool[] availableSpacesSmall;
    private bool[] availableSpacesMedium;
    private bool[] availableSpacesBig;

    /// <summary>
    /// Counts items across all sizes; because only one size is stored at once, it also counts the
    /// filled slots of that size.
    /// </summary>
    private int numInteractablesStored;

    public void OnDraggingOver(Interactable interactable)
    {   }

    public void OnDragExit(Interactable interactable)
    {   }

    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // Items still held in a cluster can't be stored.
        if (interactable.cluster != null && interactable.cluster.IsInCluster)
        {
            return false;
        }

        // Check if the item is allowed for type
        if (useRestrictions && interactable.InteractableType != allowedType)
        {
            return false;
        }

        // An item that already has a receiverOwner is refused, so it can't be stored twice.
        if(interactable.storable != null && interactable.storable.receiverOwner == null)
        {
            Vector3 destination = Vector3.zero;
            Vector3 destinationRotation = Vector3.zero;
            // -1 means there is no free slot of that size, or extra large items are not allowed
            // here.
            int freePosition = GetFreePosition(interactable.storable.Size);

            if (freePosition < 0)
                return false;

            // SET POSITION
            interactable.storable.OrderInReceiver = freePosition;

            // SET DESTINATION
            switch (interactable.storable.Size)
            {
                case StorableSize.BOOK:
                    // Refused if another size is already stored; for example, with two SMALL items
                    // in place, a BOOK drop returns false here.
                    if (storedInteractableSize != StorableSize.BOOK && storedInteractableSize != StorableSize.NULL) return false;

                    if (numInteractablesStored >= destinationsBooks.Length) return false;

                    destination = destinationsBooks[freePosition].position;
                    destinationRotation = destinationsBooks[freePosition].rotation.eulerAngles;

                    availableSpacesBooks[freePosition] = false;
                    break;

                case StorableSize.SMALL:
                    if (storedInteractableSize != StorableSize.SMALL && storedInteractableSize != StorableSize.NULL) return false;

                    if (numInteractablesStored >= destinationsSmall.Length) return false;

                    destination = destinationsSmall[freePosition].position;
                    destinationRotation = destinationsSmall[freePosition].rotation.eulerAngles;

                    availableSpacesSmall[freePosition] = false;
                    break;

                case StorableSize.MEDIUM:
                    if (storedInteractableSize != StorableSize.MEDIUM && storedInteractableSize != StorableSize.NULL) return false;

                    if (numInteractablesStored >= destinationsMedium.Length) return false;

                    destination = destinationsMedium[freePosition].position;
                    destinationRotation = destinationsMedium[freePosition].rotation.eulerAngles;

                    availableSpacesMedium[freePosition] = false;
                    break;

                case StorableSize.BIG:
                    if (storedInteractableSize != StorableSize.BIG && storedInteractableSize != StorableSize.NULL) return false;

                    if (numInteractablesStored >= destinationsBig.Length) return false;

                    if (!CanStoreBigSize()) return false;

                    destination = destinationsBig[freePosition].position;
                    destinationRotation = destinationsBig[freePosition].rotation.eulerAngles;

                    availableSpacesBig[freePosition] = false;
                    break;

                case StorableSize.EXTRA_LARGE:
                    if (!allowExtraLarge) return false;

                    // Extra large needs an empty receiver; once stored, the lock becomes
                    // EXTRA_LARGE and nothing else fits until it leaves.
                    if (storedInteractableSize != StorableSize.NULL) return false;

                    if (numInteractablesStored >= destinationsBig.Length) return false;

                    if (!CanStoreBigSize()) return false;

                    // Extra large items share the big slots and their availability flags.
                    destination = destinationsBig[freePosition].position;
                    destinationRotation = destinationsBig[freePosition].rotation.eulerAngles;

                    availableSpacesBig[freePosition] = false;
                    break;

                default:
                    break;
            }

            // Locks the receiver to this size for later drops.
            storedInteractableSize = interactable.storable.Size;
            interactable.storable.SetOwners(this, ownerDoor);

            // With useDestinationRotation the item also takes the slot's world rotation; the last
            // argument is false for every store, Start's included.
            if (useDestinationRotation)
               interactable.storable.StoreInPositionAndRotation(destination, destinationRotation, false);
            else
                interactable.storable.StoreInPosition(destination, false);

            numInteractablesStored++;

            if (eventsReceiver!= null)
            {
                eventsReceiver.OnStoredInteractable(interactable);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// True when nothing is stored or when fewer items are stored than there are big slots; for
    /// example, 2 stored with 3 big slots gives true, and 3 stored gives false.
    /// </summary>
    public bool CanStoreBigSize()
    {
        if (numInteractablesStored <= 0) return true;

        if (numInteractablesStored < destinationsBig.Length)
            return true;

        return false;
    }

    public void SetEventsReceiver(IReceiverStorableEvents newEventsReceiver)
    {
        eventsReceiver = newEventsReceiver;
    }

    /// <summary>
    /// Undoes a store: frees the item's slot, clears its index and, when the count reaches zero,
    /// unlocks the size so any size can be stored next.
    /// </summary>
    public void OnReleasedStorable(Interactable interactable)
    {
        numInteractablesStored--;
        // The slot is freed before OrderInReceiver is set to -1, because SetAvailableSpace finds
        // the slot by that index.
        SetAvailableSpace(interactable.storable, true);

        interactable.storable.OrderInReceiver = -1;

        if (numInteractablesStored <= 0)
        storedInteractableSize = StorableSize.NULL;

        if(eventsReceiver != null)
        {
            eventsReceiver.OnReleasedInteractable(interactable);
        }
    }

    /// <summary>
    /// Returns the lowest free index for the size, or -1 when all are taken; for example, big slots
    /// [taken, free, free] give 1.
    /// </summary>
    private int GetFreePosition(StorableSize size)
    {
        switch (size)
        {
            case StorableSize.BOOK:             
                for(int i = 0; i < destinationsBooks.Length; i++)
                {
                    if (availableSpacesBooks[i])
                    {
                        return i;
                    }
                }
                break;
            case StorableSize.SMALL:               
                for (int i = 0; i < destinationsSmall.Length; i++)
                {
                    if (availableSpacesSmall[i])
                    {
                        return i;
                    }
                }
                break;
            case StorableSize.MEDIUM:
                for (int i = 0; i < destinationsMedium.Length; i++)
                {
                    if (availableSpacesMedium[i])
                    {
                        return i;
                    }
                }
                break;
            case StorableSize.BIG:
                for (int i = 0; i < destinationsBig.Length; i++)
                {
                    if (availableSpacesBig[i])
                    {
                        return i;
                    }
                }               
                break;
            case StorableSize.EXTRA_LARGE:
                if (!allowExtraLarge) return - 1;

                for (int i = 0; i < destinationsBig.Length; i++)
                {
                    if (availableSpacesBig[i])
                    {
                        return i;
                    }
                }
                break;
            default:
                break;
        }

        return -1;
    }

    private void SetAvailableSpace(InteractableStorable interactableStorable, bool isAvailable)
    {
        switch (interactableStorable.Size)
        {
            case StorableSize.BOOK:
                // An index at or past the array's end is ignored.
                if(availableSpacesBooks.Length > interactableStorable.OrderInReceiver)
                    availableSpacesBooks[interactableStorable.OrderInReceiver] = isAvailable;
                break;
            case StorableSize.SMALL:
                if (availableSpacesSmall.Length > interactableStorable.OrderInReceiver)
                    availableSpacesSmall[interactableStorable.OrderInReceiver] = isAvailable;
                break;
            case StorableSize.MEDIUM:
                if (availableSpacesMedium.Length > interactableStorable.OrderInReceiver)
                    availableSpacesMedium[interactableStorable.OrderInReceiver] = isAvailable;
                break;
            case StorableSize.BIG:
                if (availableSpacesBig.Length > interactableStorable.OrderInReceiver)
                    availableSpacesBig[interactableStorable.OrderInReceiver] = isAvailable;
                break;
            case StorableSize.EXTRA_LARGE:
                if (availableSpacesBig.Length > interactableStorable.OrderInReceiver)
                    availableSpacesBig[interactableStorable.OrderInReceiver] = isAvailable;
                break;
            default:
                break;
        }
    }

    private void Awake()
    {
        // Fetched in Awake, so the stores made in Start already report to it; SetEventsReceiver
        // can replace it later.
        eventsReceiver = GetComponent<IReceiverStorableEvents>();
    }

    void Start()
    {
        // The arrays are sized from the destination lists here, so every list must be set before
        // Start; all slots start free.
        availableSpacesBooks = new bool[destinationsBooks.Length];
        availableSpacesSmall = new bool[destinationsSmall.Length];        
        availableSpacesMedium = new bool[destinationsMedium.Length];        
        availableSpacesBig = new bool[destinationsBig.Length];

        for(int i = 0; i < availableSpacesBooks.Length; i++)
        {
            availableSpacesBooks[i] = true;
        }

        for (int i = 0; i < availableSpacesSmall.Length; i++)
        {
            availableSpacesSmall[i] = true;
        }

        for (int i = 0; i < availableSpacesMedium.Length; i++)
        {
            availableSpacesMedium[i] = true;
        }

        for (int i = 0; i < availableSpacesBig.Length; i++)
        {
            availableSpacesBig[i] = true;
        }

        // Runs only after the slot arrays exist, since OnDragEndedOverThis reads them.
        for(int i=0; i < interactablesStoredOnStart.Length; i++)
        {
            OnDragEndedOverThis(interactablesStoredOnStart[i].interactable);
        }
    }

}
