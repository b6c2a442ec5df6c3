var tests = {};
