// Conditions that test objects related to the subject instead of the subject itself.
namespace STUDIO.Core.Conditions.Primitives
{
    /// <summary>How the checked proxies decide the result: none, at least one, or all of them must pass.</summary>
    public enum MatchType
    {
        None = 0,
        Any = 1,
        All = 2,
    }

    /// <summary>Maps the subject to one related object and checks that object.</summary>
    [Serializable]
    public abstract class ProxyCondition<TSubject, TProxy> : Condition<TSubject>
    {
        public ICondition<TProxy> Condition { get; set; }

        protected ProxyCondition(ICondition<TProxy> condition)
        {
            Condition = condition;
        }

        protected abstract TProxy GetProxy(TSubject value);

        public override bool Check(TSubject value) => Condition.Check(GetProxy(value));

        public override void Scale(double factor) => Condition.Scale(factor);
    }

    /// <summary>
    /// Maps the subject to several related objects. The selector picks which proxies count;
    /// the checker is then applied to those, and MatchType combines the results
    /// (an empty selection passes for None and All, fails for Any).
    /// </summary>
    [Serializable]
    public abstract class MultiProxyCondition<TSubject, TProxy> : Condition<TSubject>
    {
        public ICondition<TProxy> ProxySelector { get; set; }

        public ICondition<TProxy> ProxyChecker { get; set; }

        public MatchType MatchType { get; set; }

        protected MultiProxyCondition(ICondition<TProxy> proxySelector, ICondition<TProxy> proxyChecker, MatchType matchType)
        {
            ProxySelector = proxySelector ?? new TrueCondition<TProxy>();
            ProxyChecker = proxyChecker;
            MatchType = matchType;
        }

        protected MultiProxyCondition(ICondition<TProxy> proxyChecker, MatchType matchType)
            : this(new TrueCondition<TProxy>(), proxyChecker, matchType)
        {
        }

        protected abstract IEnumerable<TProxy> GetProxies(TSubject value);

        public override bool Check(TSubject value)
        {
            var proxies = GetProxies(value).Where(ProxySelector.Check);
            switch (MatchType)
            {
                case MatchType.None: return !proxies.Any(ProxyChecker.Check);
                case MatchType.Any: return proxies.Any(ProxyChecker.Check);
                case MatchType.All: return proxies.All(ProxyChecker.Check);
                default: throw new ArgumentOutOfRangeException(nameof(MatchType), MatchType, "Unknown match type");
            }
        }

        public override void Scale(double factor)
        {
            ProxySelector.Scale(factor);
            ProxyChecker.Scale(factor);
        }
    }
}
