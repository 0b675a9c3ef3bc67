CREATE TABLE EmployeeCategory (
    EmployeeNo INT NOT NULL,
    Category VARCHAR(50) NOT NULL,
    PRIMARY KEY (EmployeeNo, Category)
);
