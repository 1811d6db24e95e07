/*
 * Pairs a getter and a setter that reach a B inside an A, and Then chains two such pairs into one
 * that reaches a C through the B.
 */
using System;

public class Ref<A, B> // A.B 
{
    public Func<A, B> read;
    public Action<A, B> write;

    public Ref(Func<A, B> read, Action<A, B> write)
    {
        this.read = read;
        this.write = write;
    }

    /// <summary>
    /// Reading applies this read and then g.read. The composed write reads the middle B through
    /// this read and passes it, with v, to g.write; this pair's own write is not called.
    /// </summary>
    public Ref<A, C> Then<C>(Ref<B, C> g)
    {
        Ref<A, B> f = this;
        return new Ref<A, C> (
                        (A o) => {
                            return
                                g.read
                                (f.read
                                (o)
                                );
                        },
                        (A o, C v) => {
                            g.write
                            (f.read
                            (o),
                            v
                            );
                        }
                    );
    }
}
