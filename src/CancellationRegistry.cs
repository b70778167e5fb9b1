/*
 * Tracks cancellation slots 1 to 32767 in 2048 ints that hold sixteen slots each. In each int, the
 * low 16 bits are cancel signals and the high 16 bits mark reserved slots. acquire and reserve set
 * a slot's reserved bit and clear its signal. cancel and reset change only the signal. release
 * clears both bits, but only for a reserved slot. Every change is a compare-and-swap loop on one
 * word, retried after a fresh volatile read when another thread changed that word first.
 */
using System;
using System.Threading;

namespace org.mariuszgromada.math.mxparser {
    internal static class CancellationRegistry {
        private const int IDS_PER_WORD = 16;
        /// <summary>
        /// Slot id lives in word id &gt;&gt; 4 at bit id &amp; 15, so 2048 words cover ids 0 to
        /// 32767.
        /// </summary>
        private static readonly int[] states = new int[2048];

        internal static bool isCancelled(int id) {
            // Reads only the signal bit; whether the slot is reserved is not consulted.
            return (read(states, id >> 4) & (1 << (id & 15))) != 0;
        }

        internal static void cancel(int id) {
            validate(id);
            updateSignal(id, true);
        }

        internal static void reset(int id) {
            validate(id);
            updateSignal(id, false);
        }

        internal static int acquire() {
            for (int w = 0; w < states.Length; w++) {
                int old = read(states, w);
                while (true) {
                    // Inverting and shifting leaves a 1 for each unreserved slot; for example, old
                    // 0x00070000 gives free 0xFFF8, so b becomes 3.
                    int free = (int)((uint)~old >> IDS_PER_WORD);
                    if (w == 0) {
                        // Slot 0 is never handed out, matching the lower bound in validate.
                        free &= ~1;
                    }
                    if (free == 0) {
                        break;
                    }
                    int b = numberOfTrailingZeros(free);
                    int mask = 1 << b;
                    // Marks the slot reserved and clears any leftover cancel signal in one write.
                    int newV = old & ~mask | mask << IDS_PER_WORD;
                    if (Interlocked.CompareExchange(ref states[w], newV, old) == old) {
                        return w * IDS_PER_WORD + b;
                    }
                    // Another thread won the swap, so the same word is recomputed before moving
                    // on.
                    old = read(states, w);
                }
            }
            throw new InvalidOperationException("No cancellation token ID available");
        }

        internal static bool reserve(int id) {
            validate(id);
            int w = id >> 4;
            int signalMask = 1 << (id & 15);
            int reservedMask = signalMask << IDS_PER_WORD;
            int old = read(states, w);
            while (true) {
                // The slot is already held, whether by acquire or by another reserve.
                if ((old & reservedMask) != 0) {
                    return false;
                }
                int newV = old & ~signalMask | reservedMask;
                if (Interlocked.CompareExchange(ref states[w], newV, old) == old) {
                    return true;
                }
                old = read(states, w);
            }
        }

        internal static void release(int id) {
            validate(id);
            int w = id >> 4;
            int signalMask = 1 << (id & 15);
            int reservedMask = signalMask << IDS_PER_WORD;
            int old = read(states, w);
            // Throws once the slot is seen unreserved, including when another thread released it
            // between retries.
            while ((old & reservedMask) != 0) {
                int newV = old & ~(reservedMask | signalMask);
                if (Interlocked.CompareExchange(ref states[w], newV, old) == old) {
                    return;
                }
                old = read(states, w);
            }
            throw new InvalidOperationException("Cancellation token ID is not reserved");
        }

        private static void validate(int id) {
            if (id < 1 || id > 32767) {
                throw new ArgumentOutOfRangeException("cancelId", "cancelId out of range");
            }
        }

        private static void updateSignal(int id, bool set) {
            int w = id >> 4;
            int m = 1 << (id & 15);
            int old = read(states, w);
            while (true) {
                int newV = set ? old | m : old & ~m;
                if (Interlocked.CompareExchange(ref states[w], newV, old) == old) {
                    return;
                }
                old = read(states, w);
            }
        }

        private static int read(int[] words, int index) {
            return Volatile.Read(ref words[index]);
        }

        /// <summary>
        /// Counts the zero bits below the lowest set bit; acquire only passes a nonzero value, so
        /// it never gets 32 back.
        /// </summary>
        private static int numberOfTrailingZeros(int value) {
            if (value == 0) {
                return 32;
            }
            int c = 0;
            while ((value & 1) == 0) {
                c++;
                value = (int)((uint)value >> 1);
            }
            return c;
        }
    }
}
