CREATE TABLE Users (
    UserID serial PRIMARY KEY,
    NickName varchar(50),
    Email varchar(100),
    ContactEmail varchar(100),
    RealName varchar(50),
    IDNumber varchar(30),
    Address varchar(200),
    RegisterTime timestamp NOT NULL DEFAULT now(),
    Authenticated boolean NOT NULL DEFAULT false
);

CREATE TABLE UserAuthenticationInfo (
    UserID int PRIMARY KEY REFERENCES Users,
    UserName varchar(50),
    IDNumber varchar(30),
    Address varchar(200),
    MSN varchar(100),
    Phone varchar(30),
    QQ varchar(20),
    Note text,
    CreatedBy varchar(50),
    CreatedTime timestamp,
    LastUpdatedBy varchar(50),
    LastUpdatedTime timestamp
);

CREATE TABLE Administrators (
    ID serial PRIMARY KEY,
    LoginName varchar(50) NOT NULL UNIQUE
);

CREATE TABLE OperationalTransaction (
    ID serial PRIMARY KEY,
    LoginName varchar(50),
    OperationType varchar(50),
    OperationDescription text,
    OperationResult varchar(50),
    CreatedBy varchar(50),
    CreateTime timestamp
);

CREATE TABLE Message (
    ID serial PRIMARY KEY,
    FromID int,
    ToID int REFERENCES Users,
    Content text,
    MsgCategory varchar(20),
    Status varchar(20),
    ProposalId int,
    CreatedBy varchar(50),
    CreatedTime timestamp
);

INSERT INTO Administrators (LoginName) VALUES ('admin');
