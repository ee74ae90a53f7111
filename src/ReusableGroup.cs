//	Container that holds the object and has an inGroupIndex thing
public class ReusableGroupContainer <T> {
	public	int	inGroupIndex;
	public	T	obj;
	public	ReusableGroupContainer(int inGroupIndex, T obj) {
		this.inGroupIndex	=	inGroupIndex;
		this.obj			=	obj;
	}
}

/// <summary>
/// A fixed-size pool. Entries below nextAvailableIndex are in use and the rest are free.
/// </summary>
public class ReusableGroup <T> {


	public	ReusableGroupContainer <T>[]	objects;
	public	int								nextAvailableIndex;

	public	delegate	T	Intializer(int	index);		// A function that creates an obj of type T from its index in the group

	public	delegate	void	OnDeath(T	obj);		// OnDeath obj with parameter obj of class ReusableGroup
	public	OnDeath			onDeath;

	public	delegate	void	OnStart (T obj);
	public	OnStart		onStart;


	public	ReusableGroup(int size, Intializer intializor) {
		nextAvailableIndex	=	0;
		this	.objects	=	new ReusableGroupContainer <T> [size];

		for(int	i =	0;	i < size;	i++) {
			this	.objects[i]	=	new	ReusableGroupContainer<T>	(i,	intializor(i));		// Set object and it's index in group
		}
	}

	public	bool	Get(out ReusableGroupContainer <T> container) {
		// The pool never grows. When all entries are in use, it returns false with a null
		// container.
		if(nextAvailableIndex	>=	objects.Length) {		// Tried to get more then avaliable in group >..>
			container	=	null;
			return	false;
		}

		container				=	objects[nextAvailableIndex];
		nextAvailableIndex++;

		if(onStart	!=	null)
			onStart(container.obj);

		return	true;
	}

	public	void	Kill(ReusableGroupContainer <T>	toKillObjContainer) {

		if(toKillObjContainer	==	null)		return;										// Already dead

		// The entry is already in the free region, so it was killed before.
		if(nextAvailableIndex	<=	toKillObjContainer.inGroupIndex) {
			UnityEngine.Debug.LogError("AlreadyKilledError");
			return;
		}
		
		// Swap places
		int	currentIndex	=	toKillObjContainer.inGroupIndex;
		int	lastIndex		=	nextAvailableIndex-1;

		// Swaps the entry with the last live one so live entries stay packed at the front. Each
		// container's index is updated to match its new slot.
		objects[currentIndex]	=	objects[lastIndex];
		objects[lastIndex]		=	toKillObjContainer;

		objects[currentIndex]	.inGroupIndex	=	currentIndex;
		objects[lastIndex]		.inGroupIndex	=	lastIndex;

		nextAvailableIndex--;

		if(onDeath	!=	null)
			onDeath(toKillObjContainer.obj);
	}
}
