window.sample = { get: () => Promise.resolve(() => ({})) };
