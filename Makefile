# make        builds the program, the stand-ins and the help file into bin/
# make test   also builds and runs the tests (under Xvfb)
XBUILD = xbuild /nologo /verbosity:minimal
PROJECTS = 004_ZalsaRix/ZalsaRix.csproj stubs/PhishingDefService/PhishingDefService.csproj stubs/Browser/Browser.csproj

all:
	$(MAKE) -C stubs/Win32EMD OUT=$(CURDIR)/bin
	for p in $(PROJECTS); do $(XBUILD) $$p || exit 1; done
	cd 004_ZalsaRix/src/Help && chmcmd Help.hhp && mv "Reasonable Anti-Phishing Help.chm" ../../../bin/

test: all
	$(XBUILD) tests/ZalsaRix.Tests.csproj
	cd bin && MONO_IOMAP=all xvfb-run -a nunit-console -nologo ZalsaRix.Tests.dll

.PHONY: all test
