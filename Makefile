# make: builds the stand-ins in stubs/ (the pages are compiled by the web host at run time).
# make test: builds and runs every test.  make start: starts the site (start.sh).
build: src/bin/Stubs.dll stubs/bin/SqlServerStandIn.exe

src/bin/Stubs.dll: stubs/AspNetPager.cs stubs/FreeTextBox.cs
	mkdir -p src/bin
	mcs -target:library -out:$@ -r:System.Web $^

stubs/bin/SqlServerStandIn.exe: stubs/SqlServerStandIn.cs
	mkdir -p stubs/bin
	mcs -out:$@ -r:Mono.Data.Sqlite -r:System.Data $<

test: build
	dotnet test tests

start: build
	./start.sh

.PHONY: build test start
