namespace Pathfinding.Util {
	/** \cond (DOX) */
	
	
	/** Immutable lock free stack.
	 * The pop operation is not supported by this class, only popall.
	 * This means that the stack will support a Push and a PopAll operation without locking.
	 * This is actually more efficient than a lock if the number of pathfinding threads are high
	 * since all waiting time will be skipped (so while a lock would spin, we can ignore such waits).
	 * The stack becomes a linked-list on Path objects after a PopAll operation has been called
	 * so the Path.next field must be available to store the data in.
	 * \see LockFreeQueue
	 */
	public class LockFreeStack {
		/** Stack head */
		public Path head;
		
		/** Constructs a new lock free stack.
		 * This stack is a linked-list stack.
		 */
		public LockFreeStack () {
		}
		
		/** Push an item to the stack.
		 * The item should not already be in the stack \unsafe
		 */ 
		public void Push (Path p) {
			while (true) {
				// The exchange succeeds only if head still equals p.next; otherwise another thread
				// pushed in between and the loop retries with the new head.
				p.next = head;
				
				if ( System.Threading.Interlocked.CompareExchange<Path> (ref head, p, p.next) == p.next) {
					break;
				}
			}
		}
		
		/** Pop the whole stack as a linked list.
		 * Will remove the #head item and return it.
		 */
		public Path PopAll () {
			// Head is swapped to null in one atomic step, so each pushed path comes back from one
			// PopAll only. The result is linked through next, newest first, or null when empty.
			return System.Threading.Interlocked.Exchange<Path> (ref head,null);
		}
	}
	/** \endcond */
}
