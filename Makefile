# make        builds the program, the stand-ins and the help file into bin/
# make test   also builds and runs the tests (under Xvfb)
XBUILD = xbuild /nologo /verbosity:minimal
PROJECTS = ZalsaRix/ZalsaRix.csproj stubs/PhishingDefService/PhishingDefService.csproj stubs/Browser/Browser.csproj

all:
	$(MAKE) -C stubs/Win32EMD OUT=$(CURDIR)/bin
	$(MAKE) -C stubs/User32 OUT=$(CURDIR)/bin
	for p in $(PROJECTS); do $(XBUILD) $$p || exit 1; done
	cd ZalsaRix/src/Help && chmcmd Help.hhp && mv "Reasonable Anti-Phishing Help.chm" ../../../bin/

# The runner runs from bin/ without NUnit's legacy exception policy: an exception that escapes
# a thread ends the run, as it ends the program.
test: all
	$(XBUILD) tests/ZalsaRix.Tests.csproj
	cp /usr/lib/nunit/nunit-console.exe bin/
	grep -v legacyUnhandledExceptionPolicy /usr/lib/nunit/nunit-console.exe.config > bin/nunit-console.exe.config
	cd bin && MONO_IOMAP=all xvfb-run -a mono nunit-console.exe -nologo ZalsaRix.Tests.dll

.PHONY: all test
